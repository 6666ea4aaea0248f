/*
 * Inert monster state with no enter or update behaviour of its own.
 */
using UnityEngine;

public class MonStateNomind : MonStateBase
{

    public MonStateNomind(Monster _mon, MonMachine _host)
    {
        m_Monster = _mon;
        m_Host = _host;
        m_StateType = StateType.Nomind;
    }
}
