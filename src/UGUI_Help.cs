/*
 * Help panel that fills eight text slots from localization IDs and scales itself for the screen.
 * Its back button closes it, unlocks the main screen and requests microphone permission.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_Help : UIBase
{
    public override void Init()
    {
        // The microphone request runs right after the close starts. When the close completes, the
        // main screen is unlocked, and 1.5 seconds later the global AndroidRequestMicFlag is set.
        resource.ExtFindChild("board/back").gameObject.AttachUGUIOnClick(delegate (GameObject b) {
            if (CheckIsLock())
                return;
            OpenBtnSound();
            Close(false, false, delegate
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                Single<TimeTaskManager>.m_Instance.AddAimTimeTask(1.5f, delegate
                {
                    Single<Global>.m_Instance.AndroidRequestMicFlag = true;
                });
            });
            Single<SDKManager>.m_Instance.RequestMicphone();
        });

        resource.ExtFindChild("board/text1").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1007);
        resource.ExtFindChild("board/text2").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1004);
        resource.ExtFindChild("board/text3").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1005);
        resource.ExtFindChild("board/text4").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1006);
        resource.ExtFindChild("board/text5").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1018);
        resource.ExtFindChild("board/text6").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1019);
        resource.ExtFindChild("board/text7").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1017);
        resource.ExtFindChild("board/text8").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1016);

        // The whole panel uses the same 1080x1920 reference scale as the game HUD's tips.
        float reScale = Extension.VerticalScreenGetScaleRate(1080f, 1920f);
        resource.transform.localScale = new Vector3(reScale, reScale, reScale);
    }
}
