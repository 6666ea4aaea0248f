/*
 * Shows mission results one at a time after a game ends, filling each result's progress bar to
 * full. OnEnter takes the first result off a shared list, and Refresh starts the fill. When Run
 * sees the fill finish, it waits one second and calls Back, which either reopens this UI with the
 * shorter list or hands control back to UGUI_NewClear. The "boom" animation's completion path
 * credits the award and later calls Finish, which either announces the next mission or returns to
 * UGUI_NewClear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UGUI_MissionClear : UIBase
{
    public Text mTitleDes;

    public Text mMissionDes;

    public Image mProgressImage;

    public Text mProgressDes;

    public Text mAwardNumDes;

    public CanvasGroup mAwardGroup;

    public clTimerBetweenValue mProgressLerp;

    public clTimerBetweenValue mAwardLerp;

    /// <summary>
    /// The result currently on screen, taken from the head of the list in OnEnter.
    /// </summary>
    public MissionResult mMissionResult;

    /// <summary>
    /// Results still waiting to be shown. The same list object is passed into each reopening, so
    /// each OnEnter shortens it by one.
    /// </summary>
    public List<MissionResult> mMissionResultList;

    public clTimerBetweenValue mTimer;

    public ImageAnimationAgent mImageAnimation;

    public UGUI_MissionClear()
    {
    }

    public override void Init()
    {
        mTitleDes = resource.ExtFindChild("board/title").GetComponent<Text>();

        mMissionDes = resource.ExtFindChild("board/sub_board/des").GetComponent<Text>();
        mProgressImage = resource.ExtFindChild("board/sub_board/pro_down/up").GetComponent<Image>();
        mProgressDes = resource.ExtFindChild("board/sub_board/pro_down/des").GetComponent<Text>();
        mAwardNumDes = resource.ExtFindChild("board/sub_board/award/num").GetComponent<Text>();
        mAwardGroup = resource.ExtFindChild("board/sub_board/award").GetComponent<CanvasGroup>();

        mProgressLerp = new clTimerBetweenValue(0.5f, 0f, 1f, false);
        mAwardLerp = new clTimerBetweenValue(0.5f, 1f, 0f, false);

        mTitleDes.text = Single<LocalizationManager>.m_Instance.GetText(1053);

        mImageAnimation = new ImageAnimationAgent(resource.ExtFindChild("board/sub_board/awardAni").GetComponent<Image>());
        // Eleven frames over 0.5 seconds. On completion, the current result's award is added to
        // UGUI_NewClear's cherries and Finish runs two seconds later.
        mImageAnimation.AddMotion("boom", new string[] { "yintao1", "yintao2", "yintao3", "yintao4", "yintao5", "yintao6", "yintao7", "yintao8", "yintao9", "yintao10", "yintao11" }, 0.5f, false, delegate ()
        {
            Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").AddCherry(mMissionResult.award);
            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(2f, delegate ()
            {
                Finish();
            });
        });


        // Kept hidden until needed; Refresh hides it again for each new result.
        mImageAnimation.m_Host.gameObject.SetActive(false);
          
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        // paras[0] must be a List<MissionResult> with at least one entry, because an empty list
        // makes the index throw. With three results, this shows #1 and leaves two, then Back
        // reopens twice more.
        mMissionResultList = (List<MissionResult>)paras[0];
        mMissionResult = mMissionResultList[0];
        mMissionResultList.RemoveAt(0);
        Refresh();
    }

    public override void Run(float SecTime)
    {
        if (mProgressLerp.mbIsStarted)
        {
            // The lerp output goes straight into fillAmount, so it is read as a fraction from 0 to
            // 1.
            mProgressImage.fillAmount = mProgressLerp.fRun(SecTime);
            if (mProgressLerp.mbIsFinished)
            {
                // Clearing the started flag means the one-second Back task is scheduled only once
                // per result.
                mProgressLerp.mbIsStarted = false;
                Single<TimeTaskManager>.m_Instance.AddAimTimeTask(1f, delegate ()
                {
                    Back();
                });
            }
        }



        mImageAnimation.Run(SecTime);

    }

    public void Refresh()
    {
        mMissionDes.text = mMissionResult.missionDes;
        mProgressImage.fillAmount = mMissionResult.beginRate;
        mProgressDes.text = mMissionResult.progressDes;
        mAwardNumDes.text = mMissionResult.award.ToString();

        // The fill restarts from where the mission stood before this game, so a beginRate of 0.4
        // animates the bar from 0.4 to full.
        mProgressLerp.resetFloat(mMissionResult.beginRate, 1f);
        mProgressLerp.mbIsStarted = true;
        mAwardGroup.gameObject.SetActive(true);
        mImageAnimation.m_Host.gameObject.SetActive(false);
    }

    public void Back()
    {
        Debug.Log("missionClear_back");
        // While results remain, this UI closes and reopens itself with the same list, and OnEnter
        // pops the next one.
        if (mMissionResultList.Count > 0)
        {
           
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.OpenUIWithNoActiveLimit<UGUI_MissionClear>("UGUI_MissionClear", false, null, 1f, mMissionResultList);
            });
        }
        else
        {
            // On the last result, the mask closes, then UGUI_NewClear, which locked itself before
            // opening this UI, is unlocked and resumes through OnMissionEventFinish.
            Single<UGUIManager>.m_Instance.CloseUI("UGUI_Mask");
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewClear");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").OnMissionEventFinish();
            }
            );
        }
    }

    public void Finish()
    {
        Debug.Log("missionClear_finish"); 
        // With no follow-up mission, this exits like Back's last branch, except that CherryUIBack
        // reparents the cherry icon. Otherwise UGUI_MissionNew opens for the next mission once
        // this UI closes.
        if (mMissionResult.nextMission == null)
        {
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
        else
        {
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_MissionNew>("UGUI_MissionNew", false, null, 1f, mMissionResult.nextMission);
            });
        }
    }
}
