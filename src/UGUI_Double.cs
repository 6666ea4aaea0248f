using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;


public class UGUI_Double : UIBase
{
    private int mComeFrom;
    //1  mission

    private Text mAwardDes;
    private int mIndex;
    private GameObject mDoubleBtn;
    private GameObject mClaimBtn;
    private int mAwardNum;
    private bool mIsDouble;

    private clTimerBetweenValue mAddLerp;


    public override void Init()
    {
        mAwardDes = resource.ExtFindChild("board/boardDown/sub_board/cherryIcon/des").GetComponent<Text>();
        mDoubleBtn = resource.ExtFindChild("board/boardDown/sub_board/double").gameObject;
        mClaimBtn = resource.ExtFindChild("board/boardDown/sub_board/claim").gameObject;

        Extension.AttachUGUIOnClick(mDoubleBtn, b =>
        {
            if (CheckIsLock())
                return;

            Lock();
            AutoUnlock(5f);
            Single<Global>.m_Instance.whichShowAwardVideo = 5;
            Single<SDKManager>.m_Instance.ShowAwardVideo();

            autoUnlockCallBack = () =>
                {
                    mDoubleBtn.SetActive(false);
                    mClaimBtn.SetActive(true);
                };
        }
        );

        Extension.AttachUGUIOnClick(mClaimBtn, b =>
        {
            if (CheckIsLock())
                return;

            Lock();
            Back();
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("board/boardUp/close").gameObject, b =>
        {
            if (CheckIsLock())
                return;

            Lock();
            Back();
        }
        );

        float scale = Extension.VerticalScreenGetScaleRate(1080f, 1920f);

        resource.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);

        mAddLerp = new clTimerBetweenValue(0.8f, 0f, 1f);
    }

    private void Back()
    {
        Close(false, false, () =>
            {
                if (mComeFrom == 1)
                {
                    if (mIsDouble)
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_Mission>("UGUI_Mission").BeginClaim(mIndex, 2);
                    }
                    else
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_Mission>("UGUI_Mission").BeginClaim(mIndex, 1);
                    }
                }
                else if (mComeFrom == 2)
                {
                    if (mIsDouble)
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").PlayAni(true);
                    }
                    else
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").PlayAni(false);
                    }
                }
            });
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);

        mDoubleBtn.SetActive(true);
        mClaimBtn.SetActive(false);
        mIsDouble = false;

        mComeFrom = (int)paras[0];
        mAwardNum = (int)paras[1];
        if (mComeFrom == 1)
        {
            mIndex = (int)paras[2];
        }

        mAwardDes.text = mAwardNum.ToString();
    }

    public void WatchVideoSuccess()
    {
        CancelAutoUnlock();
        mDoubleBtn.SetActive(false);
        mClaimBtn.SetActive(true);

        mIsDouble = true;

        mAddLerp.reset();
        mAddLerp.mbIsStarted = true;

        Lock();
    }

    public void WatchVideoUnsuccess()
    {
        CancelAutoUnlock();
        mDoubleBtn.SetActive(false);
        mClaimBtn.SetActive(true);

        UnLock();
    }

    public override void Run(float SecTime)
    {
        if (mAddLerp.mbIsStarted)
        {
            mAddLerp.fRun(SecTime);
            mAwardDes.text = ((int)Mathf.Lerp(mAwardNum, mAwardNum * 2, mAddLerp.getRate())).ToString();

            if (mAddLerp.isFinished())
            {
                mAddLerp.mbIsStarted = false;
                UnLock();
            }
        }

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.R))
        {
            WatchVideoSuccess();
        }
#endif
    }
}
