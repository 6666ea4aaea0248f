/*
 * Routes the endless mode's update, reset and release hooks to StageManager's endless handlers,
 * while starting a run reuses the shared BeginGame.
 */
using UnityEngine;

public class EndlessMode : ModeBase
{
    public EndlessMode(GameMain _gameMain)
    {
        this.gameMain = _gameMain;
    }

    public override void Update()
    {
        Single<StageManager>.m_Instance.EndlessUpdate();
    }

    public override void Reset()
    {
        Single<StageManager>.m_Instance.EndlessReset();
    }

    public override void Realease()
    {
        Single<StageManager>.m_Instance.EndlessRealease();
    }

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.BeginGame();
    }

}
