/*
 * Forwards every ModeBase hook to StageManager's hurdle-specific methods, including its own
 * HurdleBeginGame rather than the shared BeginGame.
 */
using UnityEngine;

public class HurdleMode : ModeBase
{
	public HurdleMode(GameMain _gameMain)
    {
        this.gameMain = _gameMain;
    }

    public override void Update()
    {
        Single<StageManager>.m_Instance.HurdleUpdate();
    }

    public override void Reset()
    {
        Single<StageManager>.m_Instance.HurdleReset();
    }

    public override void Realease()
    {
        Single<StageManager>.m_Instance.HurdleRealease();
    }

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.HurdleBeginGame();
    }
}
