using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TallaFen.Tools.IAP;

public class UGUI_NewClear : UIBase
{
    public StageManager.ModeType curModeType;

    public int GetScore;

    public Text newScore;

    public Text bestScore;

    public Text newScoreDes;

    public Text bestScoreDes;

    public GameObject newRecordFlag;

    public bool isNeedRemoveSqr;

    public Text mCurCherry;

    public clTimerBetweenValue m_BtvAddCherry;

    public SkeletonGraphic sk;

    public GameObject mCherryRoot;

    public Image mProgressUp;

    public Text mProgressDes;

    public clTimerBetweenValue mProgressLerp;

    int AddCherryAudioCount = 0;

    int lastScore;

    int curScore;

    public UGUI_NewClear()
    {
    }

    public override void Init()
    {
        gameanalyticsName = "GameEnd";

        sk = resource.ExtFindChild("cherryIcon/endAni").GetComponent<SkeletonGraphic>();

        mCurCherry = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();

        mProgressUp = resource.ExtFindChild("progress/up").GetComponent<Image>();
        mProgressDes = resource.ExtFindChild("progress/des").GetComponent<Text>();

        mProgressLerp = new clTimerBetweenValue(0.7f, 0f, 1f, false);

        resource.ExtFindChild("replay").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if(CheckIsLock())
            {
                return;
            }


            Single<Global>.m_Instance.ReloadBanner();
            TelbetorPromo.ResumeMicrophone();
            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            OpenBtnSound();
            gameAnalyticsButton("Home");
            Single<FadeManager>.m_Instance.StartFade(0.5f,delegate () {

                Single<StageManager>.m_Instance.mCurMode.Realease();
                
                Close(true, false);
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain", true);
          
                Single<UGUIManager>.m_Instance.LockUI("UGUI_NewMain");
            }, delegate() {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
            });


        });

        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Rate");
            IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        });

        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Share");
            Single<SDKManager>.m_Instance.ShowShare();
        });

        resource.ExtFindChild("awardVideo").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();

            Single<Global>.m_Instance.whichShowAwardVideo = 1;
            IxlatorIAPSDK.showIncentivizedVideo();
            Single<UGUIManager>.m_Instance.LockUI("UGUI_NewClear");
            Single<Global>.m_Instance.BigAdCount = 0;
            AutoUnlock(4f);
        });

        newScore = resource.ExtFindChild("count/curScore").GetComponent<Text>();
        bestScore = resource.ExtFindChild("count/bestScore").GetComponent<Text>();

        newRecordFlag = resource.ExtFindChild("count/new").gameObject;

        newScoreDes = resource.ExtFindChild("count/score").GetComponent<Text>();
        bestScoreDes = resource.ExtFindChild("count/score (1)").GetComponent<Text>();

        resource.ExtFindChild("rate/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1009);
        resource.ExtFindChild("share/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1010);
        resource.ExtFindChild("replay/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1038);


        mCherryRoot = resource.ExtFindChild("cherryIcon").gameObject;

        EnterFinishCb = delegate ()
        {
            System.Collections.Generic.List<MissionResult> missionResultList = Single<MissionManager>.m_Instance.Submit();
            if (missionResultList.Count > 0)
            {
                Lock();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Mask>("UGUI_Mask");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_MissionClear>("UGUI_MissionClear", false, null,1f, missionResultList);
               
            }
            else
            {
                TriggerScroeEvent();
            }
            Single<Global>.m_Instance.mPlayerData.SaveMission();
        };
    }

    public override void OnEnter(params object[] paras)
    {
        
        base.OnEnter(paras);


        Single<SDKManager>.m_Instance.AddBigAd();

        Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");

        curModeType = (StageManager.ModeType)paras[0];

        if (Global.isDebug)
        {
            GetScore = (int)paras[1] *20;
        }
        else
        {
            GetScore = (int)paras[1];
        }
        

        

        IxlatorIAPSDK.ScreamGoHero_gameAnalyticsMissionComplete("game", GetScore.ToString());

        UpdateScore();

        if (curModeType != StageManager.ModeType.MarathonMode)
        {
            Single<SDKManager>.m_Instance.gameAnalyticsSensitivity(Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").sl.value);
        }
        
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



        sk.gameObject.SetActive(false);
        UpdateCherryNum();
        resource.ExtFindChild("awardVideo").gameObject.SetActive(Single<Global>.m_Instance.BigAdCount == 1 && (IxlatorIAPSDK.ifSucFetchIncentivizedVideo() ));
        if(!IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            IxlatorIAPSDK.fetchIncentivizedVideo();
        }

        Single<Global>.m_Instance.CheckIsShowBanner();

        mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore.ToString();
        if (Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore >= 100)
        {
            mProgressUp.fillAmount = 1f;
            mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore.ToString();

        }
        else
        {
            mProgressUp.fillAmount = Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore / 100f;
            mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore.ToString();
        }

    }

    public void HideAwardBtn()
    {
        resource.ExtFindChild("awardVideo").gameObject.SetActive(false);
    }

    public override void Run(float SecTime)
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown("a"))
        {
            autoUnlockCallBack = () =>
            {
                Debug.Log("auto finish");

            };
            AutoUnlock(4f);
        }
#endif

		
        if (mProgressLerp.mbIsStarted)
        {
            
            int shownScore = (int)mProgressLerp.fRun(Time.deltaTime);
            if (shownScore >= 100)
            {
                mProgressUp.fillAmount = 1f;
            }
            else
            {
                mProgressUp.fillAmount = shownScore / 100f;
            }
            
            mProgressDes.text = shownScore.ToString();
            if (mProgressLerp.isFinished())
            {
                mProgressLerp.mbIsStarted = false;
                if (curScore >= 100)
                {
                    Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.25f, delegate ()
                    {
                        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Bonus>("UGUI_Bonus", false, null, 1f, 2);
                    });
                }
                else
                {
                    OnFinishScoreEvent();
                }
            }
        }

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

    public void UpdateScore()
    {
        int lastBestScore = Single<Global>.m_Instance.mPlayerData.GetModeScore(curModeType);
        Single<Global>.m_Instance.mPlayerData.UpdateBestModeScore(curModeType, GetScore);
        newScore.text = GetScore.ToString();
        newRecordFlag.SetActive(GetScore > lastBestScore);

        bestScore.text = Single<Global>.m_Instance.mPlayerData.GetModeScore(curModeType).ToString();

        newScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1023);
        bestScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1024);
    }

    public void UpdateCherryNum()
    {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    public void AddCherry(int num)
    {
        m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num, false);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);
        sk.gameObject.SetActive(true);
        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);
        Single<AudioManager>.m_Instance.AddSound("yintao");
        clTimerBetweenValue btv = m_BtvAddCherry;
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, delegate ()
        {
            btv.mbIsStarted = true;
            AddCherryAudioCount = 0;
        });
        CancelAutoUnlock();
        UnLock();

        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    public void CherryUIBack()
    {
        mCherryRoot.transform.parent = resource.transform;
    }

    public void TriggerScroeEvent()
    { //add score
        Single<Global>.m_Instance.mPlayerData.mEndlessScore += GetScore;

        lastScore = Single<Global>.m_Instance.mPlayerData.mEndlessMemoryScore;
        curScore = Single<Global>.m_Instance.mPlayerData.mEndlessScore;
        if(GetScore==0)
        {
            if (curScore >= 100)
            {
                Lock();
                Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.25f, delegate ()
                {
                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_Bonus>("UGUI_Bonus", false, null, 1f, 2);
                });
            }
            else
            {
                OnFinishScoreEvent();
            }
            return;
        }
        Lock();
        mProgressLerp.resetFloat(lastScore, curScore);
        mProgressLerp.resetTime((curScore - lastScore) * 0.02f);
        mProgressLerp.mbIsStarted = true;

        Single<Global>.m_Instance.mPlayerData.SaveData();
        Debug.Log("dddddddddd");
    }

    public void OnFinishScoreEvent()
    {
  
        Single<Global>.m_Instance.CheckIsShowBigAd();
        isNeedRemoveSqr = Single<Global>.m_Instance.CheckIsShowPushAd();

        UnLock();
    }

    public void SubScore()
    {
        Single<Global>.m_Instance.mPlayerData.mEndlessScore -= 100;
        if (Single<Global>.m_Instance.mPlayerData.mEndlessScore < 0)
        {
            Single<Global>.m_Instance.mPlayerData.mEndlessScore = 0;
        }

        Single<Global>.m_Instance.mPlayerData.SyncEndlessScore();

        mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessScore.ToString();
        if (Single<Global>.m_Instance.mPlayerData.mEndlessScore >= 100)
        {
            mProgressUp.fillAmount = 1f;
            mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessScore.ToString();

        }
        else
        {
            mProgressUp.fillAmount = Single<Global>.m_Instance.mPlayerData.mEndlessScore / 100f;
            mProgressDes.text = Single<Global>.m_Instance.mPlayerData.mEndlessScore.ToString();
        }
    }



    public void OnFinishBonus(int addCherryNum)
    {
        AddCherry(addCherryNum);
        Lock();
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(2f, delegate ()
        {
            OnFinishScoreEvent();
            
        });
    }

    public void OnMissionEventFinish()
    {
        Debug.Log("OnMissionEventFinish");
        UnLock();
        TriggerScroeEvent();
    }
}
