using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UGUI_Bonus : UIBase
{
    public int mComeFrom;
    //1 来自关卡界面的mission
    //2 来自游戏胜利 过关界面

    public UI_Animation_Bonus bonus_Aniamtion;
    public int awardNum;
    public int multipleNum;

    public override void Init()
    {
        bonus_Aniamtion = resource.GetComponent<UI_Animation_Bonus>();
        float rate = Extension.VerticalScreenGetScaleRateWithoutLimit(1080f, 1920f);
        if (rate < 1)
        {
            Extension.SetLocalScale(resource.gameObject, rate);
        }

        Extension.AttachUGUIOnClick(resource.ExtFindChild("board/beginIn").gameObject, b =>
        {
            if (CheckIsLock())
                return;


            Lock();

            bonus_Aniamtion.OnClickStart(award =>
            {
                awardNum = award;
                UnLock();
            });

        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("board/SecondPage/bonus").gameObject, b =>
        {
            if (CheckIsLock())
                return;


            if (TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
            {
                Single<Global>.m_Instance.whichShowAwardVideo = 6;
                Single<SDKManager>.m_Instance.ShowAwardVideo();
                Single<Global>.m_Instance.BigAdCount = 0;
                Lock();
                AutoUnlock(5f);

            }
            else
            {
                Single<TipsManager>.m_Instance.Add(Single<LocalizationManager>.m_Instance.GetText(1037), 1.2f, true, -60f, 60f, 1f, 0f, 0.8f);
            }
        }
        );

        Extension.AttachUGUIOnClick(resource.ExtFindChild("board/SecondPage/claim").gameObject, b =>
        {


            if (CheckIsLock())
                return;


            bonus_Aniamtion.BackRoot();

            if (mComeFrom == 2)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").SubScore();
            }

            Close(false, false, () =>
            {

                if (mComeFrom == 1)
                {
                    Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.25f, () =>
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").AddCherry(awardNum * multipleNum);
                    });
                }
                else if (mComeFrom == 2)
                {
                    Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.25f, () =>
                    {
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").OnFinishBonus(awardNum * multipleNum);
                    });
                }
            }
        );
        }
        );
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);

        Single<UGUIManager>.m_Instance.PushUp("UGUI_Bonus");

        mComeFrom = (int)paras[0];
        multipleNum = 1;
        awardNum = 0;

        bonus_Aniamtion.Reset();
    }

    public override void Run(float SecTime)
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.R))
        {
            WatchVideoSuccess();
        }
#endif
    }

    public void WatchVideoSuccess()
    {
        CancelAutoUnlock();
        Lock();
        bonus_Aniamtion.OnClickBonus(multi =>
        {
            multipleNum = multi;

            UnLock();
        });
    }

    public void WatchVideoFailed()
    {
        CancelAutoUnlock();
        UnLock();
    }
}
