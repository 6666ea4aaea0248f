/*
 * Walking monster state: entering adds a rotation-locked Rigidbody2D so physics acts on the
 * monster, and each update translates it left at 1.5 units per second.
 */
using UnityEngine;

public class MonStateMove : MonStateBase
{
    public float moveSpeed;

    public MonStateMove(Monster _mon, MonMachine _host)
	{
        m_Monster = _mon;
        m_Host = _host;
        m_StateType = StateType.Move;
        moveSpeed = 1.5f;
	}

	public override void OnEnter(params object[] pParas)
	{
        m_Monster.AddRigidbody();
	}

	public override void Update(float pDeltaTime)
    {
        m_Monster.m_MonModel.transform.Translate(Vector2.left* (moveSpeed * pDeltaTime), Space.Self);
    }
}
