/*
 * Common state data; m_StateType is the tag that Monster.IsState compares against.
 */
using UnityEngine;

public class MonStateBase : FsmState
{
	public enum StateType
	{
		Idle = 1,
		Move = 2,
        Air = 3,
        Nomind = 4
    }

	public StateType m_StateType;
	public Monster m_Monster;
	public MonMachine m_Host;

	public MonStateBase()
	{
    }
}
