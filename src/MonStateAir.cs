/*
 * Falling monster state: each update slides the model left in its own space at 1.5 units per
 * second, which is 0.03 units per 0.02-second step.
 */
using UnityEngine;

public class MonStateAir : MonStateBase
{

    public float speed;

    public MonStateAir(Monster _mon, MonMachine _host)
    {
        m_Monster = _mon;
        m_Host = _host;
        m_StateType = StateType.Air;
        speed = 1.5f;
    }

    public override void Update(float pDeltaTime)
    {
        m_Monster.m_MonModel.transform.Translate(Vector2.left*(speed * pDeltaTime), Space.Self);
    }
}
