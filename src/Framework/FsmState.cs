/*
 * Empty hooks for FsmMachine: Init on Register, OnEnter and OnLeave on ChangeState, and Update
 * each tick.
 */
using UnityEngine;

public class FsmState
{
    public virtual void Init()
    {
    }

    public virtual void OnEnter(params object[] pParas)
    {
    }

    public virtual void OnLeave()
    {
    }

    public virtual void Update(float pDeltaTime)
    {
    }
}
