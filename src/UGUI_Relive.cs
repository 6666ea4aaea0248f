using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;

public class UGUI_Relive : UIBase
{
    public int mComeFrom;
    private int isWin;
    private int stageRate;
    private StageManager.ModeType modeType;
    private int getScore;


    private Image circle;
    private GameObject noBtn;

    private clTimerBetweenValue mTimer;
    private clTimerBetweenValue mTimerForNoBtn;

    bool mIsShowNo = false;
    public bool isShowAd = false;
    public override void Init()
    {
        mTimer = new clTimerBetweenValue(3f, 1f, 0, false);
        mTimerForNoBtn = new clTimerBetweenValue(1.5f, 0f, 1f, false);
        noBtn = resource.ExtFindChild("board/no").gameObject;
        circle = resource.ExtFindChild("board/circledown/circleup").GetComponent<Image>();

        noBtn.ExtFindChild("click").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            CancelRelive();                        
        });

        resource.ExtFindChild("board/yes").gameObject.AttachUGUIOnClick((b) =>
        {
            ClickYes();
        });
        resource.ExtFindChild("board/circledown/redStar").gameObject.AttachUGUIOnClick((b) =>
        {
            ClickYes();
        });

        resource.ExtFindChild("board/title").GetComponent<Text>().text = LocalizationManager._Instance.GetText(1034);
        resource.ExtFindChild("board/yes/des").GetComponent<Text>().text = LocalizationManager._Instance.GetText(1035);
        resource.ExtFindChild("board/no").GetComponent<Text>().text = LocalizationManager._Instance.GetText(1036);
    }

    void ClickYes()
    {
        if (CheckIsLock())
            return;

        if (isShowAd)
            return;


        if (IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            Global._Instance.whichShowAwardVideo = 3;
            SDKManager._Instance.ShowAwardVideo();
            mTimer.mbIsStarted = false;
            isShowAd = true;
            Global._Instance.BigAdCount = 0;
            noBtn.SetActive(true);
        }
        else
        {
            TipsManager._Instance.Add(LocalizationManager._Instance.GetText(1037), 1.2f, true, -60, 60, 1, 0f, 0.8f);
        }
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        isShowAd = false;
        mComeFrom = (int)paras[0];
        if (mComeFrom == 1)
        {
            isWin = (int)paras[1];
            stageRate = (int)paras[2];
        }            
        else if (mComeFrom == 2)
        {
            modeType = (StageManager.ModeType)paras[1];
            getScore = (int)paras[2];
        }
        SetCircleRate(1);
        mTimer.reset();
        mTimerForNoBtn.reset();
        mTimer.mbIsStarted = true;
        mTimerForNoBtn.mbIsStarted = true;
        noBtn.SetActive(false);

        if (!IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
            IxlatorIAPSDK.fetchIncentivizedVideo();
    }

    public override void Run(float SecTime)
    {
        if(mTimer.mbIsStarted)
        {
            SetCircleRate(mTimer.fRun(SecTime));
            if (mTimer.isFinished())
            {
                mTimer.mbIsStarted = false;
                CancelRelive();
            }
        }

        if(mTimerForNoBtn.mbIsStarted)
        {
            mTimerForNoBtn.fRun(SecTime);
            if(mTimerForNoBtn.isFinished())
            {
                mTimerForNoBtn.mbIsStarted = false;
                noBtn.SetActive(true);
            }
        }

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.D))
            SuccessRelive();
#endif
    }

    public void CancelRelive()
    {
        Close(false, false, () =>
        {
            if (mComeFrom == 1)
                UGUIManager._Instance.OpenUI<UGUI_Clear>("UGUI_Clear", false, null, 1, 0, stageRate);
            else if (mComeFrom == 2)
                UGUIManager._Instance.OpenUI<UGUI_NewClear>("UGUI_NewClear", false, null, 1, modeType, getScore);
            UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCameraWindow();
        });
    }

    public void SuccessRelive()
    {
        Close(false, false, () =>
        {
            if (mComeFrom == 1)
                StageManager._Instance.StageModeRelive();
            else if(mComeFrom ==2)
                StageManager._Instance.ForeverModeRelive();
            
            UGUIManager._Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ReliveReset();
        });
    }

    public void SetCircleRate(float rate)
    {
        circle.fillAmount = rate;
    }
}
