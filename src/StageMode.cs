/*
 * Unlike the other modes, the per-frame update runs in GameMain.StageModeUpdate, which reads
 * microphone volume and drives the hero; reset, release and start go to StageManager.
 */
using UnityEngine;

public class StageMode : ModeBase
{
    public StageMode(GameMain _gameMain)
    {
        this.gameMain = _gameMain;
    }

    public override void Update()
    {
        gameMain.StageModeUpdate();
    }

    public override void Reset()
    {
        Single<StageManager>.m_Instance.StageModeReset();
    }

    public override void Realease()
    {
        Single<StageManager>.m_Instance.Release();
    }

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.BeginGame();
    }

}
