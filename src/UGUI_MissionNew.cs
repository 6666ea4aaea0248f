/*
 * Announces the mission that follows a cleared one and holds the screen on a timer before handing
 * control back to the game-end screen. OnEnter stores the Mission and Refresh fills the texts and
 * starts the timer. Run then calls Finish once, which closes the mask and this UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_MissionNew : UIBase
{
	public Text mTitleDes;

    public Text mMissionDes;

    public Image mProgressImage;

    public Text mProgressDes;

    public Text mAwardNumDes;

    public clTimerBetweenValue timer;

    /// <summary>
    /// Set from paras[0] in OnEnter before Refresh reads it.
    /// </summary>
    public Mission mNextMission;

    public UGUI_MissionNew()
    {
    }

    public override void Init()
    {
        mTitleDes = resource.ExtFindChild("board/title").GetComponent<Text>();

        mMissionDes = resource.ExtFindChild("board/sub_board/des").GetComponent<Text>();
        mProgressImage = resource.ExtFindChild("board/sub_board/pro_down/up").GetComponent<Image>();
        mProgressDes = resource.ExtFindChild("board/sub_board/pro_down/des").GetComponent<Text>();
        mAwardNumDes = resource.ExtFindChild("board/sub_board/award/num").GetComponent<Text>();

        timer = new clTimerBetweenValue(2f, 0f, 1f, false);

        

        mTitleDes.text = Single<LocalizationManager>.m_Instance.GetText(1054);
  
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        mNextMission = (Mission)paras[0];
        Refresh();
    }

    public override void Run(float SecTime)
    {
        if (timer.mbIsStarted)
        {
            // Only the timer's finish matters here, so its returned value is discarded.
            timer.fRun(SecTime);
            if (timer.mbIsFinished)
            {
                // Stopping the timer first keeps Finish from running again on later frames.
                timer.mbIsStarted = false;
                Finish();
            }
        }

    }

    public void Refresh()
    {
        mMissionDes.text = Single<MissionManager>.m_Instance.GetMissionDes(mNextMission.mId);
        // A new mission starts empty, so the bar is drawn at zero rather than animated.
        mProgressImage.fillAmount = 0f;
        mProgressDes.text = mNextMission.GetProgress(false);
        mAwardNumDes.text = mNextMission.mAward.ToString();

       timer.reset();
       timer.mbIsStarted = true;
      
    }

    public void Finish()
    {
       
            // Closing the mask moves the cherry icon back under UGUI_NewClear's root. Closing this
            // UI then resumes UGUI_NewClear through OnMissionEventFinish.
            Single<UGUIManager>.m_Instance.CloseUI("UGUI_Mask", false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").CherryUIBack();
            }
            );
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").OnMissionEventFinish();
            }
            );
        
        
 
    }
}
