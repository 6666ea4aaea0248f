/*
 * Shows the end-of-run result for a score-based mode and routes the player onward. OnEnter reads
 * the mode type and the score from its parameters, UpdateScore displays them against the stored
 * best and then submits the score, and a failure event is sent for the mode. The continue button
 * resets the current mode and reopens the game-run screen behind a fade. The home button releases
 * the mode and returns to the main screen. Every button handler does nothing while the screen is
 * locked.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class UGUI_ClearEndless : UIBase
{
    public StageManager.ModeType curModeType;

    public int GetScore;
    public Text newScore;
    public Text bestScore;
    public Text newScoreDes;
    public Text bestScoreDes;
    public Text newRecordFlag;

    public override void Init()
    {

        gameanalyticsName = "GameEnd";

        Extension.AttachUGUIOnClick(resource.ExtFindChild("continue").gameObject, b =>
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();

            gameAnalyticsButton("Continue");

            // The game is activated and its screen unlocked only in the fade's second callback,
            // after this screen has closed and the mode has been reset in the first.
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
            {
                Close(true, false);
                Single<StageManager>.m_Instance.mCurMode.Reset();

                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false);
            }, () =>
            {
                Single<StageManager>.m_Instance.mCurMode.ActiveGame();
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");
            });

        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("home").gameObject, b =>
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();

            gameAnalyticsButton("Home");


            // The mode is released before the game-run screen closes. UGUI_Main is locked right
            // after it opens and unlocked only in the fade's second callback.
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
            {
                Single<StageManager>.m_Instance.mCurMode.Realease();

                Close(true, false);
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Main>("UGUI_Main", true);

                Single<UGUIManager>.m_Instance.LockUI("UGUI_Main");
            }, () =>
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Main");
            }
        );
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("rate").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Rate");
            TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("share").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();

            gameAnalyticsButton("Share");

            Single<SDKManager>.m_Instance.ShowShare();
        }
        );

        // These Text references are resolved once here, so Init must run before OnEnter, which
        // calls UpdateScore.
        newScore = resource.ExtFindChild("count/curScore").GetComponent<Text>();
        bestScore = resource.ExtFindChild("count/bestScore").GetComponent<Text>();
        newRecordFlag = resource.ExtFindChild("count/new").GetComponent<Text>();

        newScoreDes = resource.ExtFindChild("count/score").GetComponent<Text>();
        bestScoreDes = resource.ExtFindChild("count/score (1)").GetComponent<Text>();


        // This runs through EnterFinishCb, not inside OnEnter.
        EnterFinishCb = () =>
        {
            Single<Global>.m_Instance.CheckIsShowBigAd();
        };


    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);

        // paras[0] must be a boxed int that maps to a ModeType, and paras[1] a boxed int score. A
        // missing or differently typed entry throws.
        curModeType = (StageManager.ModeType)(int)paras[0];
        GetScore = (int)paras[1];
        UpdateScore();

        // Marathon runs skip the sensitivity report.
        if (curModeType != StageManager.ModeType.MarathonMode)
            Single<SDKManager>.m_Instance.gameAnalyticsSensitivity(Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").sl.value);


        // Mode types without a case here send no failure event.
        switch (curModeType)
        {
            case StageManager.ModeType.EndlesMode:
                Single<SDKManager>.m_Instance.gameAnalyticsEndlessFail();
                break;

            case StageManager.ModeType.HurdleMode:
                Single<SDKManager>.m_Instance.gameAnalyticsHurdlesFail();
                break;

            case StageManager.ModeType.MarathonMode:
                Single<SDKManager>.m_Instance.gameAnalyticsMarathonFail();
                break;
        }
    }

    public void UpdateScore()
    {
        // The best is read before UpdateBestModeScore, so the flag compares against the previous
        // record. For example, a best of 120 and a score of 150 shows the flag and a best label of
        // 120. Because the test is strict, a score of exactly 120 shows no flag.
        int curBestScore = Single<Global>.m_Instance.mPlayerData.GetModeScore(curModeType);

        newScore.text = GetScore.ToString();
        newRecordFlag.gameObject.SetActive(GetScore > curBestScore);
        bestScore.text = curBestScore.ToString();

        Single<Global>.m_Instance.mPlayerData.UpdateBestModeScore(curModeType, GetScore);

        newRecordFlag.text = Single<LocalizationManager>.m_Instance.GetText(1025);
        newScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1023);
        bestScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1024);
    }

}
