/*
 * Settings panel opened from the main screen, which locks itself before opening it. Closing
 * unlocks the main screen again. The sound button flips the saved audio state and redraws its icon
 * through UpdateSoundBtn, which also runs on each OnEnter so the icon matches stored settings. The
 * restore button is hidden on Android and does nothing once no-ads is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;

public class UGUI_Set : UIBase {
    public GameObject noadsBtn;
    public override void Init()
    {
        resource.ExtFindChild("board/close").gameObject.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock())
                return;

            OpenBtnSound();
            Close(false, false, ()=>{
                    // Hands input back to the main screen, which called Lock before opening this
                    // panel.
                    UGUIManager._Instance.UnLockUI("UGUI_NewMain");
            });
        }); 

        resource.ExtFindChild("board/facebook").gameObject.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock())
                return;

            OpenBtnSound();
            IxlatorIAPSDK.faceBook("fentariagame", "FACEBOOK_PAGE_ID");
        }); 

        resource.ExtFindChild("board/sound").gameObject.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock())
                return;

            OpenBtnSound();
            Global._Instance.mPlayerData.ChangeAudioState();
            UpdateSoundBtn();
        });

        resource.ExtFindChild("board/restore").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            // Once no-ads is owned, the tap is ignored without a button sound.
            if (TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
                return;

            OpenBtnSound();
            SDKManager._Instance.Restore();
        });

        // The noadsBtn field holds the restore button, the same object UpdateNoadsBtn shows or
        // hides.
        noadsBtn = resource.ExtFindChild("board/restore").gameObject;

        if (Application.platform == RuntimePlatform.Android)
            noadsBtn.SetActive(false);
    }

    public override void OnEnter (params object[] paras)
    {
        base.OnEnter(paras);
        UpdateSoundBtn();
    }

    public override void Run (float SecTime)
    {
    }

    public void UpdateNoadsBtn()
    {
        // Visibility here depends only on the no-ads flag, not on the platform check in Init.
        noadsBtn.SetActive(!TallaFen.Tools.Shop.Shop.Inst.IsNoAds);
    }

    public void UpdateSoundBtn()
    {
        // Reads the flag after ChangeAudioState in the sound click, so the icon shows the new
        // state.
        if (Global._Instance.mPlayerData.m_IsOpenAudio)
            resource.ExtFindChild("board/sound/icon").GetComponent<Image>().sprite = SpriteManager._Instance.GetSpriteByName("SOUND_ON");
        else
            resource.ExtFindChild("board/sound/icon").GetComponent<Image>().sprite = SpriteManager._Instance.GetSpriteByName("SOUND_OFF");
    }
}
