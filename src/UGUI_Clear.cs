using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UGUI_Clear : UIBase
{
    public bool isWin;
    public Text mCurCherry;
    public clTimerBetweenValue m_BtvAddCherry;
    public SkeletonGraphic sk;
    public bool isNeedRemoveSqr;

    public Text curRate;
    public Text bestRate;

    int AddCherryAudioCount;

    public int curCompleteRate;

    public override void Init()
    {
        gameanalyticsName = "GameEnd";

        sk = resource.ExtFindChild("cherryIcon/endAni").GetComponent<SkeletonGraphic>();

        mCurCherry = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();

        curRate = resource.ExtFindChild("rateBoard/curRate/rate").GetComponent<Text>();
        bestRate = resource.ExtFindChild("rateBoard/bestRate/rate").GetComponent<Text>();

        Extension.AttachUGUIOnClick(resource.ExtFindChild("continue").gameObject, b =>
        {
            if (CheckIsLock())
                return;
            TelbetorPromo.ResumeMicrophone();
            OpenBtnSound();
            gameAnalyticsButton("Continue");

            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            if (isWin)
            {
                Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
                {
                    Single<StageManager>.m_Instance.mCurMode.Realease();

                    Close(true, false);

                    Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", true);
                    Single<UGUIManager>.m_Instance.LockUI("UGUI_LevelChoose");




                }, () =>
                {
                    Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").BeginSpeGift();
                });
            }
            else
            {
                gameAnalyticsButton("ReTry");
                Single<Global>.m_Instance.mGameMain.ResetHeroTransform();

                OpenBtnSound();

                Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
                {
                    Single<Global>.m_Instance.ReloadBanner();

                    Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();


                    Close(true, false);

                    Single<StageManager>.m_Instance.isHaveRelive = false;

                    Single<StageManager>.m_Instance.mCurMode.Reset();

                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.StageMode);

                }, () =>
                {

                    Single<StageManager>.m_Instance.mCurMode.ActiveGame();
                    Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");

                });

            }
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("home").gameObject, b =>
        {
            if (CheckIsLock())
                return;


            TelbetorPromo.ResumeMicrophone();
            OpenBtnSound();

            gameAnalyticsButton("Back");

            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
            {
                Single<StageManager>.m_Instance.mCurMode.Realease();

                Close(true, false);

                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", true);
                Single<UGUIManager>.m_Instance.LockUI("UGUI_LevelChoose");

            }, () =>
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").BeginSpeGift();
            }
        );
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("awardVideo").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();

            Single<Global>.m_Instance.whichShowAwardVideo = 2;
            TallaFen.Tools.IAP.IxlatorIAPSDK.showIncentivizedVideo();

            Lock();
            Single<Global>.m_Instance.BigAdCount = 0;
            AutoUnlock(4f);

        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("rate").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            gameAnalyticsButton("Rate");

            OpenBtnSound();

            TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("share").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            gameAnalyticsButton("Share");
            OpenBtnSound();
            Single<SDKManager>.m_Instance.ShowShare();
        }
        );

        EnterFinishCb = () =>
        {
            isNeedRemoveSqr = Single<Global>.m_Instance.CheckIsShowPushAd();
            UnityEngine.Debug.Log("enterFinish1");

            Single<Global>.m_Instance.CheckIsShowBigAd();
        };

    }

    public override void Run(float SecTime)
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            AddCherry(10);
        }
#endif

        if (m_BtvAddCherry != null && m_BtvAddCherry.mbIsStarted && !m_BtvAddCherry.mbIsFinished)
        {
            if (++AddCherryAudioCount == 4)
            {
                AddCherryAudioCount = 0;
                Single<AudioManager>.m_Instance.AddSound("score");
            }

            mCurCherry.text = ((int)m_BtvAddCherry.fRun(SecTime)).ToString();

            if (m_BtvAddCherry.mbIsFinished)
            {
                m_BtvAddCherry = null;
            }
        }
    }

    public void HideAwardBtn()
    {
        resource.ExtFindChild("awardVideo").gameObject.SetActive(false);
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);

        Single<SDKManager>.m_Instance.AddBigAd();

        Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");

        isWin = (int)paras[0] == 1;


        curCompleteRate = (int)paras[1];

        if (Single<Global>.m_Instance._D_FinishLevel)
        {
            curCompleteRate = 100;
            isWin = true;
            Single<Global>.m_Instance._D_FinishLevel = false;
        }

        if (!isWin && curCompleteRate == 100)
        {
            curCompleteRate = 99;
        }

        UpdateCompleteRate();


        if (isWin)
        {
            Single<SDKManager>.m_Instance.gameAnalyticsStageLevelComplete(Single<StageManager>.m_Instance.CurStageIndex);

            Single<Global>.m_Instance.mPlayerData.CompleteStage(Single<StageManager>.m_Instance.CurStageIndex);
            Single<Global>.m_Instance.mPlayerData.SaveData();

            resource.ExtFindChild("Title").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1003);
        }
        else
        {
            Single<SDKManager>.m_Instance.gameAnalyticsStageLevelFail(Single<StageManager>.m_Instance.CurStageIndex);

            resource.ExtFindChild("Title").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1002);
        }

        Single<SDKManager>.m_Instance.gameAnalyticsSensitivity(Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").sl.value);

        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCherryIcon(false);
        sk.gameObject.SetActive(false);

        UpdateCherryNum();

        resource.ExtFindChild("awardVideo").gameObject.SetActive(
            Single<Global>.m_Instance.BigAdCount == 1 && TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo());

        if (!TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
        }

        Single<Global>.m_Instance.CheckIsShowBanner();
        UpdateContinueBtn();
    }

    public override void OnExit(params object[] paras)
    {
        base.OnExit(paras);
    }

    public void UpdateCompleteRate()
    {

        Single<Global>.m_Instance.mPlayerData.mCompleteRateMemory = Single<Global>.m_Instance.mPlayerData.GetStageRate(Single<StageManager>.m_Instance.CurStageIndex);

        Single<Global>.m_Instance.mPlayerData.SubmitStageRate(Single<StageManager>.m_Instance.CurStageIndex, curCompleteRate);

        curRate.text = curCompleteRate.ToString() + "%";

        bestRate.text = Single<Global>.m_Instance.mPlayerData.GetStageRate(Single<StageManager>.m_Instance.CurStageIndex).ToString() + "%";
    }

    public void UpdateContinueBtn()
    {
        if (isWin)
        {
            resource.ExtFindChild("continue/Icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("m_play");
            resource.ExtFindChild("continue/des").GetComponent<Text>().text = "继续";
        }
        else
        {
            resource.ExtFindChild("continue/Icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("nc_REPLAY");
            resource.ExtFindChild("continue/des").GetComponent<Text>().text = "重试";
        }
    }

    public void UpdateCherryNum()
    {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    public void AddCherry(int num)
    {
        m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);

        sk.gameObject.SetActive(true);

        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);

        Single<AudioManager>.m_Instance.AddSound("yintao");

        clTimerBetweenValue btv = m_BtvAddCherry;
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, () => { btv.mbIsStarted = true; AddCherryAudioCount = 0; });

        CancelAutoUnlock();
        UnLock();

        Single<Global>.m_Instance.mPlayerData.SaveData();
    }
}
