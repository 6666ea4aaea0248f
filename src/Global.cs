/*
 * Holds app-wide flags and counters, and in Init starts the other managers in a fixed order: shop
 * and localization, missions, player data, SDK and banner, platform promo requests, audio, the
 * share poster, sprites, then the GameMain scene object, main UI, stage, fade and timer managers.
 * SetActionValue runs last because it writes microphone thresholds into GameMain, so mGameMain
 * must already be found. The remaining methods are small counters that pace full-screen ads, promo
 * squares, banners and jump missions.
 */
using UnityEngine;

public class Global : BaseManager<Global>
{

    static public bool isDebug = false;

    public static bool DEBUG_JumpMission;

    public static int UnlockEndlessLimit = 5;

    public bool _D_FinishLevel = false;

    public bool isFirstEnterMain = true;
    /// <summary>
    /// 有解锁的saveData，
    /// </summary>
    public PlayerData mPlayerData;
    /// <summary>
    /// Set near the end of Init by finding the scene object named GameMain, and null before then.
    /// </summary>
    public GameMain mGameMain;

    public static int HeroCount = 20;
	public static int MissionCount = 50;
    public int MaxStageCount;
    public bool isIPhone;

    public float AudioRate = 0.5f;

    public int awardVideoCount = 0;

    public int BigAdCount = 0;

    public int PushAdCount = 0;

    public bool IsShowPushAd = false;

    public bool IsDebug;

    public bool IsShowKetchPushAd = false;

    /// <summary>
    /// GameMain.SetMicrophone sets this once microphone access goes ahead; while it is false,
    /// GameMain's volume reading returns -100, which is below every idle threshold SetActionValue
    /// can produce.
    /// </summary>
    public bool IsRequestMicphone = false;

    public bool AndroidRequestMicFlag = false;

    public int ShowBannerCount = 0;
    
    public bool isShowTips = false;

    public int whichShowAwardVideo = 0;

    public bool IsFirstUpdateHeroModel = true;

    public bool isReloadBanner = false;

    public override bool Init(params object[] pParas)
    {
        TallaFen.Tools.Shop.Shop.Inst.Init();
        Single<LocalizationManager>.m_Instance.Init();

        string lan = Localization.GetLanguage();

        // Only the exact code "CN" selects Chinese; any other value, null included, falls back to
        // English.
        Single<LocalizationManager>.m_Instance.SetLanguage(lan == "CN" ? LocalizationManager.Language.eCN : LocalizationManager.Language.eEN);

        InitGlobalStaticData();

        //无论如何都要先初始化
        Single<MissionManager>.m_Instance.Init();

        // Later steps in Init read this: the audio switch, the poster flag and the first-help
        // check.
        mPlayerData = new PlayerData();


        //显示小广告
        Single<SDKManager>.m_Instance.Init();

        Single<SDKManager>.m_Instance.LoadBanner();


        isIPhone = TallaFen.Tools.IAP.IxlatorIAPSDK.isIphone();

        // The iPhone runtime also authenticates the local player before the promo request, and
        // Android only makes the request; other platforms skip both.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.authenticateLocalPlayer();

            TelbetorPromo.RequestTelbetorPromo();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            TelbetorPromo.RequestTelbetorPromo();
        }

        Single<AudioManager>.m_Instance.Init();

        //增加音频
        Single<AudioManager>.m_Instance.LoadSoundClip(new string[] { "btn", "win", "over", "invalid", "yintao", "score", "eating_fruit", "open", "bonus2", "bonus1"});

        if (Single<Global>.m_Instance.mPlayerData.m_IsOpenAudio)
        {
            Single<AudioManager>.m_Instance.OpenAudio();
        }
        else
        {
            Single<AudioManager>.m_Instance.CloseAudio();
        }


        Single<ScreenShotManager>.m_Instance.Init();

        //游戏启动加载一次海报
        if (!mPlayerData.mIsSavePoster)
        {
            // The flag set below keeps this copy from repeating while it stays true.
            string path = string.Empty;
            if (Single<LocalizationManager>.m_Instance.CheckIsCN()) {
                path = "Texture/mazeShareCN";
            } else {
                path = "Texture/mazeShareEN";
            }
            Single<ScreenShotManager>.m_Instance.LoadTextureSaveToPersistentDataPath(path);

            mPlayerData.mIsSavePoster = true;
        }

        //主界面加载主界面図
        Single<SpriteManager>.m_Instance.Init();

        Single<SpriteManager>.m_Instance.LoadSprite(new string[] { "guan ka", "LOCK"});

        //启动应用时请求语音权限
        if (mPlayerData.mIsShowHelpAtFirst)
        {
            Single<SDKManager>.m_Instance.RequestMicphone();
        }

        // GameObject.Find returns null when no active object has this name, and GetComponent would
        // then throw, so the calls after it would not run.
        mGameMain = GameObject.Find("GameMain").GetComponent<GameMain>();

        Single<UGUIManager>.m_Instance.Init();

        Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain");

        Single<StageManager>.m_Instance.Init();

        Single<FadeManager>.m_Instance.Init();

        Single<TimeTaskManager>.m_Instance.Init();

        SetActionValue();

        // Starting at 2 lets the first CheckIsShowBigAd call reach 3 and show an ad straight away.
        BigAdCount = 2;

        return true;
    }

    public void AddJumpMissionCount()
    {
        JumpMissionCount++;
    }

    public void ResetJumpMissionCount()
    {
        JumpMissionCount = 0;
    }

    private int JumpMissionCount = 0;

    public bool CheckIsCouldJumpMission()
    {
        // True after five AddJumpMissionCount calls since the last reset.
        return JumpMissionCount >= 5;
    }

    /// <summary>
    /// With no-ads bought, nothing is counted. Otherwise the count reaches 3: if a big ad was
    /// fetched it is shown and the count drops to 0, so the next one comes three calls later; if
    /// not, the count is held at 2 so the next call tries again.
    /// </summary>
    public void CheckIsShowBigAd()
    {
        if (TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
        {
            return;
        }

        BigAdCount++;

        if (BigAdCount == 3 && TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchBigAd())
        {
            Single<SDKManager>.m_Instance.ShowBigAd();
            BigAdCount = 0;
        }
        else if(BigAdCount >= 3)
        {
            BigAdCount = 2;
        }
    }

    /// <summary>
    /// Cycles through the counts 0, 1 and 2. The first call fetches the square, the second does
    /// nothing, and the third shows it at 100,100, resets the count and returns true.
    /// </summary>
    public bool CheckIsShowPushAd()
    {
        if (PushAdCount != 2)
        {
            PushAdCount++;

            if (PushAdCount == 1)
            {
                TelbetorPromo.FetchTelbetorSquare();
            }

            return false;
        }
        else
        {
            PushAdCount = 0;
            TelbetorPromo.ShowTelbetorSquare(100, 100);
            return true;
        }
    }

    /// <summary>
    /// Shows the banner on the first call only; once the count is 1, later calls do nothing.
    /// </summary>
    public void CheckIsShowBanner()
    {
        if(ShowBannerCount < 1)
        {
            ShowBannerCount++;
            if(ShowBannerCount == 1)
            {
                Single<SDKManager>.m_Instance.ShowBanner();
            }
            

        }
    }

    public void InitGlobalStaticData()
    {
        MaxStageCount = 15;
    }

    public void ReloadBanner()
    {
        // Reloads once for each time the flag is set, then clears it.
        if (isReloadBanner)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.ReloadBanner();
            isReloadBanner = false;
        }
    }

    public void SetActionValue()
    {
        // A rate of 0 puts all three thresholds at 100, above the decibel level that samples in
        // the usual -1 to 1 range can reach, so sound never moves the hero.
        if (AudioRate == 0)
        {
            mGameMain.SetActionValue(100, 100, 100);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Two linear pieces meet at 0.5, and rate rescales each half to 0..1. For example,
            // AudioRate 0.25 gives rate 0.5, so the idle, move and jump thresholds are -12.5, 4
            // and 10.5.
            if (AudioRate <= 0.5f)
            {
                float rate = (AudioRate) * 2;

                mGameMain.SetActionValue(Mathf.Lerp(-5, -20, rate), Mathf.Lerp(8, 0, rate), Mathf.Lerp(15, 6, rate));
            }
            else
            {
                // Above 0.5 the thresholds keep falling, so quieter sound counts. At 1 they reach
                // -60, -20 and -5; Mathf.Lerp clamps rate, so values above 1 change nothing
                // further.
                float rate = (AudioRate - 0.5f) * 2;
                mGameMain.SetActionValue(Mathf.Lerp(-20, -60, rate), Mathf.Lerp(-0, -20, rate), Mathf.Lerp(6, -5, rate));
            }
        }
        else
        {
            // The same curve is used off Android, except that the idle threshold bends at -15
            // instead of -20.
            if (AudioRate <= 0.5f)
            {
                float rate = (AudioRate) * 2;

                mGameMain.SetActionValue(Mathf.Lerp(-5, -15, rate), Mathf.Lerp(8, 0, rate), Mathf.Lerp(15, 6, rate));
            }
            else
            {
                float rate = (AudioRate - 0.5f) * 2;
                mGameMain.SetActionValue(Mathf.Lerp(-15, -60, rate), Mathf.Lerp(-0, -20, rate), Mathf.Lerp(6, -5, rate));
            }
        }
    }

}
