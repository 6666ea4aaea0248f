/*
 * Monster state machine with no setup beyond FsmMachine.
 */
using UnityEngine;

public class MonMachine : FsmMachine
{

	public MonMachine()
	{
	}

	public override void Init()
    {
	}
}
