/*
 * Sends marathon updates, resets and releases to StageManager's marathon methods, while starting a
 * run reuses the shared BeginGame.
 */
using UnityEngine;

public class MarathonMode : ModeBase
{
    public MarathonMode(GameMain _gameMain) {
        this.gameMain = _gameMain;
    }

    public override void Update() {
        Single<StageManager>.m_Instance.MarathonUpdate();
    }

    public override void Reset() {
        Single<StageManager>.m_Instance.MarathonReset();
    }

    public override void Realease() {
        Single<StageManager>.m_Instance.MarathonRealse();
    }

    public override void ActiveGame() {
        Single<StageManager>.m_Instance.BeginGame();
    }
}
