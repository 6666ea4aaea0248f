/*
 * Puts calls on IxlatorIAPSDK and the Shop singleton behind one manager. Init must run first. It
 * finds the SDKCallBack object and keeps it across scene loads, subscribes to Shop's no-ads event,
 * and registers the SDK callbacks off Android. It also builds the per-platform achievement ID
 * tables. UnScaleUpdate polls shop prices once per m_AllTime seconds until a no-ads price unit is
 * known. The other methods turn game events into analytics event strings, gate ads on
 * Shop.Inst.IsNoAds, and pick iOS or Android leaderboard and achievement IDs by
 * Application.platform.
 */
using System;
using System.Collections;
using UnityEngine;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class SDKManager : BaseManager<SDKManager>
{
    /// <summary>
    /// Set in Init by finding a GameObject named SDKCallBack. Its name and methods are what the
    /// Set…CallBack methods hand to the SDK.
    /// </summary>
    public SDKCallBack callBack;
    /// <summary>
    /// Achievement IDs indexed by AchievementId. reportAchievement uses iosKey on iPhone and this
    /// array on every other platform.
    /// </summary>
    private string[] androidKey;
    private string[] iosKey;
    private bool LeaderBoardIsInit;
    /// <summary>
    /// Unscaled seconds accumulated by UnScaleUpdate since the last price check. m_AllTime is the
    /// check period, set to 60 by Init.
    /// </summary>
    public float m_CurTime;
    public float m_AllTime;
    /// <summary>
    /// Once true, UnScaleUpdate stops accumulating time and fetching prices.
    /// </summary>
    public bool IsGetShopPrice;
    public int awardVideoID;
    /// <summary>
    /// Init overwrites this on Android and iPhone, and other platforms keep this initial value.
    /// SubmitScore uses it rather than the per-mode leaderboard IDs.
    /// </summary>
    private string LeaderBoardID = "ANDROID_LEADERBOARD_ID";
    /// <summary>
    /// Text IDs passed to LocalizationManager by ShowShare, which picks one of the three at random
    /// for the current platform.
    /// </summary>
    public int[] androidIndex = new int[] { 1014, 1032, 1033 };
    public int[] iosIndex = new int[] { 1011, 1030, 1031 };

    public static string LeadBoard_IOS_Endless = "IOS_LEADERBOARD_ENDLESS_ID";
    public static string LeadBoard_IOS_Hurdles = "LEADERBOARD_HURDLES_ID";
    public static string LeadBoard_IOS_Marathon = "LEADERBOARD_MARATHON_ID";
    public static string LeadBoard_Android_Endless = "ANDROID_LEADERBOARD_ENDLESS_ID";
    public static string LeadBoard_Android_Hurdles = "LEADERBOARD_HURDLES_ID";
    public static string LeadBoard_Android_Marathon = "LEADERBOARD_MARATHON_ID";

    /// <summary>
    /// Each value is used directly as an index into androidKey and iosKey, which both have 25
    /// entries for values 0 to 24. A new member needs an entry in both arrays, or reportAchievement
    /// throws IndexOutOfRangeException.
    /// </summary>
    public enum AchievementId
    {
        CompletedTutorial = 0,
        Completed10Stages = 1,
        Completed50Stages = 2,
        Completed100Stages = 3,
        CompletedChallengeMode1Time = 4,
        CompletedChallengeMode10Times = 5,
        CompletedChallengeMode100Times = 6,
        UsePrompt1Time = 7,
        UsePrompt10Time = 8,
        UsePrompt100Time = 9,
        Get10COINS = 10,
        Get100COINS = 11,
        Get1000COINS = 12,
        Get10000COINS = 13,
        UnlockANewPackage = 14,
        UnlockChallengeMode = 15,
        CompleteTheChallengeModeIn5Mins = 16,
        CompleteTheChallengeModeIn4Mins = 17,
        CompleteTheChallengeModeIn3Mins = 18,
        CompleteTheChallengeModeIn2Mins = 19,
        CompleteTheChallengeModeIn1Mins = 20,
        CompleteTheChallengeModeIn30s = 21,
        Completed300Stages = 22,
        Completed500Stages = 23,
        Rate = 24,
    }

    public override bool Init(params object[] pParas)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            LeaderBoardID = "ANDROID_LEADERBOARD_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LeaderBoardID = "IOS_LEADERBOARD_ID";
        }

        // GameObject.Find returns null when no active object has this name, and GetComponent then
        // throws. The object must therefore be present and active when Init runs.
        callBack = GameObject.Find("SDKCallBack").GetComponent<SDKCallBack>();
        UnityEngine.Object.DontDestroyOnLoad(callBack.gameObject);

        // Subscribes with +=, so each Init call adds another no-ads handler.
        SetNoAdsCallBack();
        // On Android, none of these six SDK callbacks are registered by Init.
        if (Application.platform != RuntimePlatform.Android)
        {
            SetAwardVideoCallBack();
            SetAppwallCallBack();
            SetAppWallExitCallBack();
            SetPushADCallBack();
            SetBigADCallBack();
            SetAudioCallBack();
        }

        LeaderBoardIsInit = false;
        androidKey = new string[]
        {
            "ANDROID_ACHIEVEMENT_ID_01", "ANDROID_ACHIEVEMENT_ID_02", "ANDROID_ACHIEVEMENT_ID_03", "ANDROID_ACHIEVEMENT_ID_04", "ANDROID_ACHIEVEMENT_ID_05",
            "ANDROID_ACHIEVEMENT_ID_06", "ANDROID_ACHIEVEMENT_ID_07", "ANDROID_ACHIEVEMENT_ID_08", "ANDROID_ACHIEVEMENT_ID_09", "ANDROID_ACHIEVEMENT_ID_10",
            "ANDROID_ACHIEVEMENT_ID_11", "ANDROID_ACHIEVEMENT_ID_12", "ANDROID_ACHIEVEMENT_ID_13", "ANDROID_ACHIEVEMENT_ID_14", "ANDROID_ACHIEVEMENT_ID_15",
            "ANDROID_ACHIEVEMENT_ID_16", "ANDROID_ACHIEVEMENT_ID_17", "ANDROID_ACHIEVEMENT_ID_18", "ANDROID_ACHIEVEMENT_ID_19", "ANDROID_ACHIEVEMENT_ID_20",
            "ANDROID_ACHIEVEMENT_ID_21", "ANDROID_ACHIEVEMENT_ID_22", "ANDROID_ACHIEVEMENT_ID_23", "ANDROID_ACHIEVEMENT_ID_24", "ANDROID_ACHIEVEMENT_ID_25"
        };
        // Built by a loop rather than listed: index 0 gives "IOS_ACHIEVEMENT_ID_1" and index 24
        // gives "IOS_ACHIEVEMENT_ID_25", with no zero padding.
        iosKey = new string[25];
        for (int i = 0; i < iosKey.Length; i++)
        {
            iosKey[i] = "IOS_ACHIEVEMENT_ID_" + (i + 1).ToString();
        }

        m_CurTime = 0f;
        m_AllTime = 60f;
        return true;
    }

    /// <summary>
    /// With SecTime of 0.5 per call, the 120th call brings m_CurTime to 60. Subtracting m_AllTime
    /// keeps any overshoot, so 60.3 becomes 0.3. A fetch is started while NoadsPriceUnit is empty.
    /// The flag is set only on a later tick that finds it filled, so the first fetch waits a full
    /// period and polling stops up to a period after prices arrive.
    /// </summary>
    public void UnScaleUpdate(float SecTime)
    {
        if (!IsGetShopPrice)
        {
            m_CurTime += SecTime;
            if (m_CurTime >= m_AllTime)
            {
                m_CurTime -= m_AllTime;
                if (string.IsNullOrEmpty(Shop.Inst.NoadsPriceUnit))
                {
                    Shop.Inst.FetchItemPrices();
                }
                else
                {
                    IsGetShopPrice = true;
                }
            }
        }
    }

    public void SetAwardVideoCallBack()
    {
        IxlatorIAPSDK.setIncentivizedVedioCallBack(callBack.name, new delfinshRewardedVedioCallBack(callBack.AwardVideoSuccessCallBack), new delnotfinshRewardedVedioCallBack(callBack.AwardVideoUnSuccessCallBack));
    }

    public void SetAppwallCallBack()
    {
        IxlatorIAPSDK.setAppWallCallBack(callBack.name, new delAppWallClickCallBack(callBack.AppWallClickCallBack), new delAppWallCloseCallBack(callBack.AppWallCloseCallBack));
    }

    public void SetAudioCallBack()
    {
        IxlatorIAPSDK.setAudioCallBack(callBack.name, new delstartAudioCallBack(callBack.AudioBeginCallBack), new delfinishAudioCallBack(callBack.AudioEndCallBack));
    }

    public void SetNoAdsCallBack()
    {
        // The handler updates the main UI's no-ads button and hides the banner only when the
        // purchase succeeded and UGUI_NewMain is found. If that UI is not loaded, this handler
        // hides nothing.
        Shop.Inst.noAdsReturned += (bool isSuccess) =>
        {
            Debug.Log("-------------AdsReturned");
            if (isSuccess)
            {
                UGUI_NewMain mainUI = Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain");
                if (mainUI != null)
                {
                    mainUI.UpdateNoadsButton(true);
                    HideBanner();
                }
            }
        };
    }

    public void SetAppWallExitCallBack()
    {
        IxlatorIAPSDK.setAppWallExitApplicaitonCallBack(callBack.name, new delAppWallExitApplicationCallBack(callBack.AppWallExitCallBack));
    }

    public void SetPushADCallBack()
    {
        IxlatorIAPSDK.setPushADCallBackEx(callBack.name, new delpushadcloseCallBack(callBack.PushADCloseCallBack), new delpushadshowCallBack(callBack.PushADShowCallBack), new delpushadclclickCallBack(callBack.PushADClickCallBack));
    }

    public void SetBigADCallBack()
    {
        IxlatorIAPSDK.setAdShowAndHideCallBack(callBack.name, new delshowAdCallBack(callBack.BigADShowCallBack), new delcloseAdCallBack(callBack.BigADHideCallBack));
    }

    public void gameAnalyticsButton(string UIName, string ButtonName)
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Button:" + UIName + "_" + ButtonName);
    }

    public void gameAnalyticsStageLevelComplete(int stageIndex)
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Play:Level_" + stageIndex.ToString() + ":Complete");
    }

    public void gameAnalyticsStageLevelFail(int stageIndex)
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Play:Level_" + stageIndex.ToString() + ":Fail");
    }

    public void gameAnalyticsSensitivity(float sensitivityRange)
    {
        // Clamps into 0 to 1 first, so 1.3 reports as Max_8_10 and -0.5 as Min_0_2. NaN fails
        // every comparison, skips the clamps and lands in the final else.
        if (sensitivityRange < 0f)
        {
            sensitivityRange = 0f;
        }
        if (sensitivityRange > 1f)
        {
            sensitivityRange = 1f;
        }

        // Upper bounds are inclusive: 0.2 reports Min_0_2, 0.4 reports Medium_2_4, and 0.5 reports
        // Medium_4_6.
        if (sensitivityRange >= 0f && sensitivityRange <= 0.2f)
        {
            IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Min_0_2");
        }
        else if (sensitivityRange > 0.2f && sensitivityRange <= 0.4f)
        {
            IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_2_4");
        }
        else if (sensitivityRange > 0.4f && sensitivityRange <= 0.6f)
        {
            IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_4_6");
        }
        else if (sensitivityRange > 0.6f && sensitivityRange <= 0.8f)
        {
            IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_6_8");
        }
        else
        {
            IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Max_8_10");
        }
    }

    public void gameAnalyticsEndlessFail()
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Play:Endless:Fail");
    }

    public void gameAnalyticsHurdlesFail()
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Play:Hurdles:Fail");
    }

    public void gameAnalyticsMarathonFail()
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Play:Marathon:Fail");
    }

    public void gameAnalyticsPayMoneyNoAds()
    {
        IxlatorIAPSDK.gameAnalyticsEvent("Purchase:NoAds");
    }

    public void gameAnalyticsPayMoneyCoins(string shopItemID)
    {
        // The angle brackets are literal text. For example, item "coins100" reports
        // "Purchase:<coins100>".
        IxlatorIAPSDK.gameAnalyticsEvent(string.Format("Purchase:<{0}>", shopItemID));
    }

    public void gameAnalyticsUnlockSuccess(string diff)
    {
        string eventName = "UnlockSuccess:" + diff;
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsStageModeItem(string propName, string packageName)
    {
        string eventName = "UseItem:" + propName + ":" + packageName;
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsChallengeModeItem(string propName, string diffName)
    {
        string eventName = "UseItem:" + propName + ":" + diffName;
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsStageModeBegin(string packageName)
    {
        string eventName = "PlayGame:" + packageName;
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsStageModeSuccess(string packageName)
    {
        string eventName = "IfCompleteLevel:LevelMode_" + packageName + ":Complete";
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsStageModeFailCauesTimeOut(string packageName)
    {
        string eventName = "IfCompleteLevel:LevelMode_" + packageName + ":Fail";
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsStageModeFailCauesBack(int level)
    {
        // D5 zero-pads to five digits: level 42 gives "Level00042", and -42 gives "Level-00042".
        string eventName = "Level" + string.Format("{0:D5}", level);
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsChallengeModeBegin(string diffName)
    {
        string eventName = "PlayGame:" + diffName;
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsChallengeModeSuccess(string diffName)
    {
        string eventName = "IfCompleteLevel:" + diffName + ":Complete";
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsChallengeModeFailCauesTimeOut(string diffName)
    {
        string eventName = "IfCompleteLevel:" + diffName + ":Fail";
        IxlatorIAPSDK.gameAnalyticsEvent(eventName);
    }

    public void gameAnalyticsChallengeModeFailCauesBack()
    {
        // Reports through gameAnalyticsMissionFailed rather than gameAnalyticsEvent, unlike the
        // other event methods.
        IxlatorIAPSDK.gameAnalyticsMissionFailed("Challenge", "Back");
    }

    public void gameAnalyticsTutor(int stepIndex)
    {
    }

    public void reportAchievement(SDKManager.AchievementId identifier, int percentComplete = 100, int showCompletionBanner = 1)
    {
        // iPhone uses iosKey, and every other platform, including the editor, uses androidKey. The
        // enum value is the array index.
        IxlatorIAPSDK.reportAchievement((Application.platform == RuntimePlatform.IPhonePlayer ? iosKey : androidKey)[(int)identifier], percentComplete, showCompletionBanner);
    }

    public void LoadBanner()
    {
        // Loading and showing are skipped once no-ads is owned.
        if (!Shop.Inst.IsNoAds)
        {
            IxlatorIAPSDK.LoadBanner();
        }
    }

    public void ShowBanner()
    {
        if (!Shop.Inst.IsNoAds)
        {
            IxlatorIAPSDK.showBanner();
        }
        else
        {
            // Showing after a no-ads purchase hides the banner instead, so one call covers both
            // states.
            HideBanner();
        }
    }

    public void HideBanner()
    {
        IxlatorIAPSDK.hideBanner();
    }

    public void ShowBigAd()
    {
        if (!Shop.Inst.IsNoAds)
        {
            // The game is paused and the microphone stopped before the interstitial opens. Nothing
            // in this method resumes them.
            Single<Global>.m_Instance.mGameMain.PauseProcess();
            Single<Global>.m_Instance.mGameMain.StopMicrophone();
            TelbetorPromo.PauseMicrophone();
            IxlatorIAPSDK.showBigAd();
        }
    }

    public void AddBigAd()
    {
    }

    public void ShowAwardVideo()
    {
        IxlatorIAPSDK.showIncentivizedVideo();
    }

    public void ShowLeaderBoard()
    {
        Debug.Log("-------------------LeaderBoard-------------------");
        // Always opens the Endless board for the platform, whichever mode was played.
        IxlatorIAPSDK.showLeaderboard(Application.platform == RuntimePlatform.IPhonePlayer ? LeadBoard_IOS_Endless : LeadBoard_Android_Endless);
    }

    public void SubmitScore(int score)
    {
        // Submits to LeaderBoardID as set in Init, not to any of the Endless, Hurdles or Marathon
        // IDs.
        IxlatorIAPSDK.submitScoreToCatagory(score, LeaderBoardID);
    }

    public void Purchase(string itemID)
    {
        Shop.Inst.Purchase(itemID, 1);
    }

    public void ShowNativeBanner()
    {
        // Shows only when no-ads is not owned and the SDK reports a fetched native banner with 1.
        // Any other case hides it, so this call also serves to hide.
        if (!Shop.Inst.IsNoAds && IxlatorIAPSDK.ifSucFetchNativeBanner() == 1)
        {
            IxlatorIAPSDK.showNativeBanner();
        }
        else
        {
            IxlatorIAPSDK.hideNativeBanner();
        }
    }

    public void HideNativeBanner()
    {
        IxlatorIAPSDK.hideNativeBanner();
    }

    public void SubmitLeadBoardEndless(int score)
    {
        IxlatorIAPSDK.submitScoreToCatagory(score, Application.platform == RuntimePlatform.IPhonePlayer ? LeadBoard_IOS_Endless : LeadBoard_Android_Endless);
    }

    public void SubmitLeadBoardHurdles(int score)
    {
        IxlatorIAPSDK.submitScoreToCatagory(score, Application.platform == RuntimePlatform.IPhonePlayer ? LeadBoard_IOS_Hurdles : LeadBoard_Android_Hurdles);
    }

    public void SubmitLeadBoardMarathon(int score)
    {
        IxlatorIAPSDK.submitScoreToCatagory(score, Application.platform == RuntimePlatform.IPhonePlayer ? LeadBoard_IOS_Marathon : LeadBoard_Android_Marathon);
    }

    public void ShowShare()
    {
        // The int overload of Random.Range excludes the maximum, giving 0, 1 or 2 to match the
        // three-entry index arrays.
        int index = UnityEngine.Random.Range(0, 3);
        string shareText = string.Empty;
        // The chosen text is formatted with the player's Endless mode score as its single
        // argument.
        shareText = Single<LocalizationManager>.m_Instance.GetTextByFormat((Application.platform == RuntimePlatform.IPhonePlayer ? iosIndex : androidIndex)[index], new object[] { Single<Global>.m_Instance.mPlayerData.GetModeScore(StageManager.ModeType.EndlesMode) });
        IxlatorIAPSDK.shareApp(shareText, Single<ScreenShotManager>.m_Instance.GetPosterPath(), Shop.Inst.AppName, Shop.Inst.AppID);
    }

    public void RequestMicphone()
    {
        // Asks for access only when the SDK reports anything other than 1 for microphone presence.
        if (IxlatorIAPSDK.isHaveMicrophone() != 1)
        {
            IxlatorIAPSDK.requestMicrophone();
        }
    }

    public bool CheckCameraPermission()
    {
        return IxlatorIAPSDK.isPermissionCameraGranted() == 1;
    }

    public void RequestCameraAndroid()
    {
        IxlatorIAPSDK.requestCamera();
    }

    public void RequestCameraIOS()
    {
        CoroutineHelper.Instance.StartCoroutine(RequestCameraPermission());
    }

    /// <summary>
    /// Waits on the WebCam authorization request, then one more frame. It then asks UGUI_GameRun to
    /// start the camera whether or not access was granted. This method is static, so
    /// RequestCameraIOS runs it through CoroutineHelper.Instance.
    /// </summary>
    public static IEnumerator RequestCameraPermission()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        yield return null;
        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").TryToStartCamera();
    }

    public void Restore()
    {
        // Passes the restore request straight to the SDK. Results arrive through whatever handlers
        // Shop or the SDK call later, not through a return value.
        IxlatorIAPSDK.ScreamGoHero_Restore();
    }
}
