using System;

/*
 * A screen change through black: StartFade fades to dark over the given time, runs the first
 * action at full dark, fades back over the same time and runs the second action at the end.
 * There is no fade panel in the scene, so only the timing is kept. GameMain.Update drives it.
 */
public class FadeManager : BaseManager<FadeManager>
{
    private enum FadeState
    {
        None,
        ToDark,
        ToLight
    }

    private FadeState m_State = FadeState.None;
    private float m_FadeTime;
    // Summed in double, so that frames of dt add up to the fade time without float drift.
    private double m_CurTime;
    private Action m_DarkCallBack;
    private Action m_EndCallBack;

    public void StartFade(float pFadeTime, Action pDarkCallBack, Action pEndCallBack)
    {
        m_FadeTime = pFadeTime;
        m_CurTime = 0;
        m_DarkCallBack = pDarkCallBack;
        m_EndCallBack = pEndCallBack;
        m_State = FadeState.ToDark;
    }

    public override void Update(float SecTime)
    {
        if (m_State == FadeState.None)
        {
            return;
        }
        m_CurTime += SecTime;
        if (m_CurTime < m_FadeTime)
        {
            return;
        }
        Action callBack;
        if (m_State == FadeState.ToDark)
        {
            m_State = FadeState.ToLight;
            m_CurTime = 0;
            callBack = m_DarkCallBack;
            m_DarkCallBack = null;
        }
        else
        {
            m_State = FadeState.None;
            callBack = m_EndCallBack;
            m_EndCallBack = null;
        }
        callBack();
    }
}
