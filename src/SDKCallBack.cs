/*
 * Receives ad, rewarded-video, promotion and purchase callbacks and turns them into game state and
 * UI changes. Rewarded-video results are routed by Global.m_Instance.whichShowAwardVideo to one of
 * seven screens, and that selector is reset to 0 afterwards. The parameterless push-ad close
 * callback only raises PushFlag, and Update later asks SDKManager to show the banner. Purchase
 * results go to Shop unchanged.
 */
using AOT;
using UnityEngine;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class SDKCallBack : MonoBehaviour
{
    public bool isReloadBanner = false;
    /// <summary>
    /// Set by the parameterless IosPushAdCloseCallBack and cleared in Update, so several closes
    /// before one frame still lead to a single ShowBanner call.
    /// </summary>
    public bool PushFlag;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (PushFlag)
        {
            SDKManager.m_Instance.ShowBanner();
            PushFlag = false;
        }
    }

    // 该方法不要去掉！！！
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void IosPushAdCloseCallBack()
    {
        Debug.Log("-------------callback-------------");
        // Only raises the flag, so the banner is shown from Update on Unity's main thread rather
        // than inside the native callback.
        PushFlag = true;
    }

    /// <summary>
    /// MonoPInvokeCallback, from Unity's AOT namespace, marks a method that native code calls back
    /// into; the delegate type gives the callback's signature.
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoSuccessCallBack(string tag)
    {
        // The selector names the screen that asked for the video: 1 and 2 are the two clear
        // screens, 3 relive, 4 main, 5 double, 6 bonus and 7 shop; any other value, including 0,
        // matches no case.
        switch (Global.m_Instance.whichShowAwardVideo)
        {
            // A completed video on a clear screen unlocks it, adds 20 cherries, hides the reward
            // button and fetches the next incentivized video.
            case 1:
                UGUIManager.m_Instance.UnLockUI("UGUI_NewClear");
                UGUIManager.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").AddCherry(20);
                UGUIManager.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 2:
                UGUIManager.m_Instance.UnLockUI("UGUI_Clear");
                UGUIManager.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").AddCherry(20);
                UGUIManager.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 3:
                UGUIManager.m_Instance.GetUI<UGUI_Relive>("UGUI_Relive").SuccessRelive();
                break;
            case 4:
                UGUIManager.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain").WatchVideoSuccess();
                break;
            case 5:
                UGUIManager.m_Instance.GetUI<UGUI_Double>("UGUI_Double").WatchVideoSuccess();
                break;
            case 6:
                UGUIManager.m_Instance.GetUI<UGUI_Bonus>("UGUI_Bonus").WatchVideoSuccess();
                break;
            case 7:
                UGUIManager.m_Instance.GetUI<UGUI_Shop>("UGUI_Shop").WatchVideoSuccess();
                break;
        }

        // Reset after every result, so a later callback with no new request selects no screen and
        // grants nothing.
        Global.m_Instance.whichShowAwardVideo = 0;
    }

    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoUnSuccessCallBack(string tag)
    {
        // Mirrors the success handler case by case with the screens' failure or cancel handlers;
        // the clear screens still unlock, hide the reward button and prefetch a video, only
        // without the 20 cherries.
        switch (Global.m_Instance.whichShowAwardVideo)
        {
            case 1:
                UGUIManager.m_Instance.UnLockUI("UGUI_NewClear");
                UGUIManager.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 2:
                UGUIManager.m_Instance.UnLockUI("UGUI_Clear");
                UGUIManager.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 3:
                UGUIManager.m_Instance.GetUI<UGUI_Relive>("UGUI_Relive").CancelRelive();
                break;
            case 4:
                UGUIManager.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain").WatchVideoUnsuccess();
                break;
            case 5:
                UGUIManager.m_Instance.GetUI<UGUI_Double>("UGUI_Double").WatchVideoUnsuccess();
                break;
            case 6:
                UGUIManager.m_Instance.GetUI<UGUI_Bonus>("UGUI_Bonus").WatchVideoFailed();
                break;
            case 7:
                UGUIManager.m_Instance.GetUI<UGUI_Shop>("UGUI_Shop").WatchVideoUnsuccess();
                break;
        }

        Global.m_Instance.whichShowAwardVideo = 0;
    }

    [MonoPInvokeCallback(typeof(delstartAudioCallBack))]
    public void AudioBeginCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delfinishAudioCallBack))]
    public void AudioEndCallBack()
    {
    }


    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoAutoHide()
    {
    }

    [MonoPInvokeCallback(typeof(delAppWallClickCallBack))]
    public void AppWallClickCallBack(string appName)
    {
    }

    [MonoPInvokeCallback(typeof(delAppWallCloseCallBack))]
    public void AppWallCloseCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delAppWallExitApplicationCallBack))]
    public void AppWallExitCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delpushadshowCallBack))]
    public void PushADShowCallBack()
    {
    }


    [MonoPInvokeCallback(typeof(delpushadcloseCallBack))]
    public void PushADCloseCallBack()
    {
    }


    [MonoPInvokeCallback(typeof(delpushadclclickCallBack))]
    public void PushADClickCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delshowAdCallBack))]
    public void BigADShowCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delcloseAdCallBack))]
    public void BigADHideCallBack()
    {
        TelbetorPromo.ResumeMicrophone();
        // Closing the full-screen ad unlocks the clear screen but, unlike BigAdAutoHide, leaves
        // mGameMain.isShowAD unchanged.
        UGUIManager.m_Instance.UnLockUI("UGUI_Clear");
    }

    [MonoPInvokeCallback(typeof(delTelbeTorPushAdShow))]
    public void IosPushAdShowCallBack(string paras)
    {
    }
    [MonoPInvokeCallback(typeof(delTelbeTorPushAdClose))]
    public void IosPushAdCloseCallBack(string paras)
    {
        // This overload clears the game's ad-showing flag, while the parameterless overload
        // schedules a banner instead.
        Global.m_Instance.mGameMain.isShowAD = false;
        Debug.Log("telbeTor_Close");
    }

    public void BigAdAutoHide()
    {
        UGUIManager.m_Instance.UnLockUI("UGUI_Clear");
        Global.m_Instance.mGameMain.isShowAD = false;
    }

    public void OpenAdRefuse()
    {
    }

    [MonoPInvokeCallback(typeof(delIap))]
    public void purchaseCallBack(string paras)
    {
        Debug.Log("myTest:purchaseCallBack");
        // paras is forwarded unparsed; Shop interprets the purchase result.
        Shop.Inst.purchaseCallBack(paras);
    }

    [MonoPInvokeCallback(typeof(delStartReloaBanner))]
    public void StartReloadBanner(string tag)
    {
        Global.m_Instance.isReloadBanner = true;
    }
}
