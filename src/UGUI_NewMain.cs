using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TallaFen.Tools.IAP;

public class UGUI_NewMain : UIBase
{	
	public SkeletonGraphic heroSk;
    public GameObject mStickHero;
    public GameObject mMissionRedPoint;
    public GameObject mEndlessLock;
    public Text mEndlessDes;

    public GameObject mMissionBtn;
    public GameObject mNoadsBtn;

    public GameObject mDebug_FinishLevel;

    bool isCouldEndless = false;

    GameObject mMissionRoot;
    Text mMissionDes;
    Image mMissionPro;
    Text mMissionProDes;
    GameObject mMissionSkip;
    Text mMissionTitle;

    public override void Init()
    {
        heroSk = resource.ExtFindChild("hero").GetComponent<SkeletonGraphic>();
        mEndlessDes = resource.ExtFindChild("btnBoard/stage/des").GetComponent<Text>();
        mEndlessLock = resource.ExtFindChild("btnBoard/stage/lock").gameObject;
        mMissionBtn = resource.ExtFindChild("missionBtn").gameObject;
        mNoadsBtn = resource.ExtFindChild("noads").gameObject;
        mDebug_FinishLevel = resource.ExtFindChild("debug_FinishLevel").gameObject;
        mNoadsBtn.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();
            if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
                IxlatorIAPSDK.ScreamGoHero_purchase("com.telbetor.screamhero.noads", 0);
        });
        mDebug_FinishLevel.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
            Global._Instance._D_FinishLevel = true;
        });

        mDebug_FinishLevel.gameObject.SetActive(Global.isDebug);
        Extension.AttachUGUIOnClick(resource.ExtFindChild("setting").gameObject, (b) =>
        {
            if(CheckIsLock())
                return;

            Lock();
            OpenBtnSound();
            UGUIManager._Instance.OpenUI<UGUI_Set>("UGUI_Set");
        });

        
        Extension.AttachUGUIOnClick(resource.ExtFindChild("help").gameObject, (b) =>
        {
            if (CheckIsLock())
                return;
            Lock();
            gameAnalyticsButton("Help");
            OpenBtnSound();
            UGUIManager._Instance.OpenUI<UGUI_Help>("UGUI_Help");
            UGUIManager._Instance.PushUp("UGUI_Help");
        });  
        

        resource.ExtFindChild("bg").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
        });

        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Rate");
            IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        });

        resource.ExtFindChild("dianzan").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            IxlatorIAPSDK.faceBook("telbetorgames", "FACEBOOK_PAGE_ID");
        });

        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Share");
            SDKManager._Instance.ShowShare();
        });

        resource.ExtFindChild("leaderboard").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("LeaderBoard");
            SDKManager._Instance.ShowLeaderBoard();
        }); 

        resource.ExtFindChild("shop").gameObject.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Shop");
            Lock();
            UGUIManager._Instance.OpenUI<UGUI_Shop>("UGUI_Shop", false, null, 1.0f, 1);	
        }); 

        resource.ExtFindChild("btnBoard/stage").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;


            if(!isCouldEndless){
                TipsManager._Instance.Add("Complete LEVEL 5 in Level Mode to unlock.", 1.2f, true, -60, 60, 1, 0f, 0.8f);
                AudioManager._Instance.AddSound("invalid");
                return;
            }


            Global._Instance.mPlayerData.SyncEndlessScore(); 
            MissionManager._Instance.ResetSubmit();
            Global._Instance.AndroidRequestMicFlag = true;
            OpenBtnSound();
            gameAnalyticsButton("Endless");
            Lock();

            FadeManager._Instance.StartFade(0.5f, ()=>{
                    Close(true, false);
                    StageManager._Instance.StartEndlessGame();                   
                    UGUIManager._Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1.0f, StageManager.ModeType.EndlesMode);
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").isAfterEnterUnlock = false;
                }, ()=>{
                    StageManager._Instance.BeginGame();
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UnLock();
            });       
        }); 

        resource.ExtFindChild("btnBoard/endless").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;            


            Global._Instance.AndroidRequestMicFlag = true;
            OpenBtnSound();
            gameAnalyticsButton("Stage");
            Close(false, false,()=>{
                UGUIManager._Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose");
            });
        }); 

        resource.ExtFindChild("btnBoard/modes").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            Global._Instance.AndroidRequestMicFlag = true;
            OpenBtnSound();
            Close(false, false,()=>{
                UGUIManager._Instance.OpenUI<UGUI_Main>("UGUI_Main");
            });
        }); 

        mStickHero = resource.ExtFindChild("stickHero").gameObject;
        resource.ExtFindChild("stickHero").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();

            if (Application.platform == RuntimePlatform.IPhonePlayer) 
                IxlatorIAPSDK.showRateApp("stick-hero", "APP_STORE_ID");
            else
                IxlatorIAPSDK.showRateApp("com.telbetor.stickhero", "0");
        });

        resource.ExtFindChild("addCherry").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            Global._Instance.mPlayerData.AddCherryNum(1000);
        });   

        EnterFinishCb = ()=>{
            if (!Global._Instance.mPlayerData.mIsShowHelpAtFirst)
                Lock();
            
            TimeTaskManager._Instance.AddAimTimeTask(0.2f, ()=>
            {
                ShowHelp();
            });
        };

        float _scale = Extension.VerticalScreenGetScaleRate(1080f, 1920f);


        resource.ExtFindChild("btnBoard").localScale = new Vector3(_scale, _scale, _scale);
            
        resource.ExtFindChild("missionBtn").gameObject.AttachUGUIOnClick((b) =>
            {
                if (CheckIsLock())
                    return;

                Lock();
                UGUIManager._Instance.OpenUI<UGUI_Mission>("UGUI_Mission");                
            });

        mMissionRedPoint = resource.ExtFindChild("missionBtn/redPoint").gameObject;
        MissionInit();


        if(_scale<1)
        {
            Vector3 _vec = mMissionSkip.transform.localPosition;
            float _rate = (_scale-1)/(-0.1783f);
            _vec.x = Mathf.Lerp(407,340,_rate);
            mMissionSkip.transform.localPosition = _vec;
        }
        mMissionRoot.transform.localScale = new Vector3(_scale, _scale, _scale);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
            mStickHero.SetActive(true);
        else
            mStickHero.SetActive(false);
    }

    public void UpdateNoadsButton(bool isForceClose=false)
    {
        if (isForceClose)
            mNoadsBtn.SetActive(false);
        else
            mNoadsBtn.SetActive(!TallaFen.Tools.Shop.Shop.Inst.IsNoAds);
    }

	public override void OnEnter (params object[] paras)
	{
		base.OnEnter (paras);
        EnterEvent();
	}

    public override void virtualEnter(params object[] paras)
    {
        EnterEvent();
    }

    void EnterEvent()
    {
        ShowKetchPushAd();
        ShowHero();
        UpdateShopRedPoint();
        SDKManager._Instance.AddBigAd();
        TelbetorPromo.ResumeMicrophone();
        RefreshMissionRedPoint();
        UpdateEndlessState();
        UpdateNoadsButton(false);
    }

    void UpdateEndlessState(){
        if(Global._Instance.mPlayerData.GetMaxStageIndex() > Global.UnlockEndlessLimit){
            isCouldEndless = true;
            mEndlessDes.color = Color.white;
            mEndlessLock.SetActive(false);
            mMissionBtn.SetActive(true);
        }    
        else{
            mMissionBtn.SetActive(false);
            isCouldEndless = false;
            mEndlessDes.color = new Color(0.5f, 0.5f, 0.5f);
            mEndlessLock.SetActive(true);
        }
    }


	public override void Run (float SecTime)
	{
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
            JumpMission();
#endif
	}		

    public void UpdateShopRedPoint()
    {
        resource.ExtFindChild("shop/redPoint").gameObject.SetActive(Global._Instance.mPlayerData.CheckCouldBuyHero());
    }

    public void ShowHero()
    {
        if (Global._Instance.IsFirstUpdateHeroModel)
        {
            Global._Instance.mPlayerData.ForceChangeHero(Global._Instance.mPlayerData.mCurUseHeroID);
            Global._Instance.IsFirstUpdateHeroModel = false;
        }
    }

    public void ShowKetchPushAd()
    {
        
    }

    public void ShowHelp()
    {
        if (!Global._Instance.mPlayerData.mIsShowHelpAtFirst)
        {
            _ShowHelp();
            Global._Instance.mPlayerData.mIsShowHelpAtFirst = true;
            Global._Instance.mPlayerData.SaveData();
        }
    }

    void _ShowHelp()
    {
        UGUIManager._Instance.OpenUI<UGUI_Help>("UGUI_Help");
        UGUIManager._Instance.PushUp("UGUI_Help");
    }

    void MissionInit()
    {
        mMissionRoot = resource.ExtFindChild("mission/mission").gameObject;
        mMissionDes = mMissionRoot.ExtFindChild("des").GetComponent<Text>();
        mMissionPro = mMissionRoot.ExtFindChild("pro_down/up").GetComponent<Image>();
        mMissionProDes = mMissionRoot.ExtFindChild("pro_down/des").GetComponent<Text>();
        mMissionSkip = resource.ExtFindChild("skip").gameObject;
        mMissionTitle = mMissionRoot.ExtFindChild("title").GetComponent<Text>();

        mMissionSkip.AttachUGUIOnClick((b)=>
            {
                if (CheckIsLock())
                    return;

                if (IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
                {
                    Lock();
                    AutoUnlock(5f);
                    autoUnlockCallBack = ()=>{
                        RefreshMission();
                    };
                    Global._Instance.ResetJumpMissionCount();
                    Global._Instance.whichShowAwardVideo = 4;
                    SDKManager._Instance.ShowAwardVideo();
                }             
            }
        );
    }

    void RefreshMission()
    {
        Mission _mission = MissionManager._Instance.GetCurMission();
        if (_mission == null)
        {
            mMissionRoot.SetActive(false);
            mMissionSkip.SetActive(false);
        }        
        else
        {
            mMissionRoot.SetActive(true);
            mMissionDes.text = MissionManager._Instance.GetMissionDes(_mission.mId);
            mMissionPro.fillAmount = _mission.GetProgressRate();
            mMissionProDes.text = _mission.GetProgress();
            mMissionTitle.text = String.Format(LocalizationManager._Instance.GetText(1055), _mission.mId, Global.MissionCount);

            mMissionSkip.SetActive(Global._Instance.CheckIsCouldJumpMission() && IxlatorIAPSDK.ifSucFetchIncentivizedVideo());
        }
    }

    public void JumpMission()
    {
        MissionManager._Instance.JumpMission();
        RefreshMission();
        Global._Instance.mPlayerData.SaveMission();
    }

    public void WatchVideoSuccess()
    {
        UnLock();
        JumpMission();
        CancelAutoUnlock();
    }

    public void WatchVideoUnsuccess()
    {
        UnLock();
        RefreshMission();
        CancelAutoUnlock();
    }

    public void RefreshMissionRedPoint()
    {
        if (Global._Instance.isFirstEnterMain)
        {
            Global._Instance.isFirstEnterMain = false;
            mMissionRedPoint.SetActive(true);
        }            
        else
            mMissionRedPoint.SetActive(MissionManager._Instance.CheckIsCouldClaim());
    }
}
