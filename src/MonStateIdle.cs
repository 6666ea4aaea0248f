/*
 * Waiting monster state: entering plays the looped standby animation, and each update switches to
 * move once the hero is within checkRange.
 */
using UnityEngine;

public class MonStateIdle : MonStateBase
{
    public float checkRange;

	public MonStateIdle(Monster _mon, MonMachine _host, float _checkRange)
	{
        m_Monster = _mon;
        m_Host = _host;
        m_StateType = StateType.Idle;
        checkRange = _checkRange;
	}

	public override void OnEnter(params object[] pParas)
	{
		m_Monster.ChangeAnimation("standby");
	}

	public override void Update(float pDeltaTime)
	{
        if(m_Monster.CheckIsEnterRunRange(checkRange))
        {
            m_Monster.ChangeState("move");
        }
	}
}
