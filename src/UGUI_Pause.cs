/*
 * Pause screen shown over a running game, with three ways out. Entering hides the game screen's
 * camera window and shows a native banner, and leaving hides the banner again. Continue closes the
 * panel, then in the close callback unlocks the game screen, restores its camera window and
 * resumes play. Home and Retry lock this panel and run their work inside a half-second fade: Home
 * releases the current mode and swaps back to the main screen, while Retry resets the mode and the
 * game screen in place and only restarts play in the fade's second callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_Pause : UIBase
{
	public override void Init ()
	{
        gameanalyticsName = "Pause";
        resource.ExtFindChild("continue").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Continue");
            Close(false, false, ()=>{
                    UGUIManager._Instance.UnLockUI("UGUI_GameRun");
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCameraWindow();
                    StageManager._Instance.ResumeGame();
            });
        });
        
        resource.ExtFindChild("home").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            TelbetorPromo.ResumeMicrophone();
            Lock();
            gameAnalyticsButton("Home");
            Global._Instance.mGameMain.ResetHeroTransform();
            OpenBtnSound();
            // The main screen is opened and locked in the first callback and unlocked only in the
            // second, so its buttons ignore taps until the fade's second stage runs.
            FadeManager._Instance.StartFade(0.5f, ()=>{
                    StageManager._Instance.mCurMode.Realease();
                    Close(true, false);
                    // This restores the camera window that OnEnter hid, before the game screen
                    // itself is closed.
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCameraWindow();
                    UGUIManager._Instance.CloseUI("UGUI_GameRun", false, false);
                    UGUIManager._Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain", true);
                    UGUIManager._Instance.LockUI("UGUI_NewMain");
		}, ()=>{
                        UGUIManager._Instance.UnLockUI("UGUI_NewMain");
    });
        });	

        resource.ExtFindChild("retry").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
            Global._Instance.ReloadBanner();
            TelbetorPromo.ResumeMicrophone();
            gameAnalyticsButton("Replay");
            Lock();
            Global._Instance.mGameMain.ResetHeroTransform();
            OpenBtnSound();
            // Reset work happens in the first callback; ActiveGame and unlocking the game screen
            // wait for the second, so play does not start mid-fade.
            FadeManager._Instance.StartFade(0.5f, ()=>{
                    Close(true, false);
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCameraWindow();
                    StageManager._Instance.mCurMode.Reset();
                    UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").Reset();
                }, ()=>{
                    StageManager._Instance.mCurMode.ActiveGame();
                    UGUIManager._Instance.UnLockUI("UGUI_GameRun");
            });
        });
	}

    public override void OnEnter (params object[] paras)
	{
		base.OnEnter(paras);
        // Every exit path (continue, home, retry) calls ShowCameraWindow to undo this.
        UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").HideCameraWindow();
        SDKManager._Instance.ShowNativeBanner();	
	}

    public override void OnExit(params object[] paras)
    {
        base.OnExit(paras);
        // Pairs with ShowNativeBanner in OnEnter.
        SDKManager._Instance.HideNativeBanner();
    }
}
