/*
 * Keeps states by name. Register stores a state and calls its Init. ChangeState calls OnLeave on
 * the current state, then records the new state and its name and calls its OnEnter with the
 * parameters. Update forwards only to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class FsmMachine
{
    public FsmState m_CurState;
    public string m_CurStateName;
    protected Dictionary<string, FsmState> m_States = new Dictionary<string, FsmState>();

    public virtual void Init()
    {
    }

    public void Register(string pName, FsmState pState)
    {
        // Registering a name again replaces the earlier state, and Init runs for the new one.
        m_States[pName] = pState;
        pState.Init();
    }

    public void ChangeState(string pName, params object[] pParas)
    {
        FsmState state;
        if (!m_States.TryGetValue(pName, out state))
        {
            // An unknown name only logs. The current state stays, and its OnLeave is not called.
            Debug.LogError("FsmMachine: no state " + pName);
            return;
        }
        if (m_CurState != null)
        {
            m_CurState.OnLeave();
        }
        m_CurState = state;
        m_CurStateName = pName;
        m_CurState.OnEnter(pParas);
    }

    public virtual void Update(float pDeltaTime)
    {
        if (m_CurState != null)
        {
            m_CurState.Update(pDeltaTime);
        }
    }
}
