using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;

public class UGUI_Mission : UIBase {

    public class MissionUnit {
        public GameObject mRoot;
        public Text mName;
        public Text mDes;
        public Image mProUp;
        public Text mProText;
        public Text mAwardNum;
        public Image mOkBtn;
        public Text mOkDes;

        public MissionPacket mMissionPacket;

        public MissionUnit(GameObject obj) {
            mRoot = obj;
            mName = mRoot.ExtFindChild("name").GetComponent<Text>();
            mDes = mRoot.ExtFindChild("des").GetComponent<Text>();
            mProUp = mRoot.ExtFindChild("proDown/proUp").GetComponent<Image>();
            mProText = mRoot.ExtFindChild("proDown/des").GetComponent<Text>();
            mAwardNum = mRoot.ExtFindChild("board/icon/des").GetComponent<Text>();
            mOkBtn = mRoot.ExtFindChild("board/ok").GetComponent<Image>();
            mOkDes = mRoot.ExtFindChild("board/ok/des").GetComponent<Text>();

            mOkBtn.gameObject.AttachUGUIOnClick((GameObject b) => {
                UGUI_Mission ui = Single<UGUIManager>.m_Instance.GetUI<UGUI_Mission>("UGUI_Mission");

                if(ui.CheckIsLock()) {
                    return;
                }
                ui.OpenBtnSound();
                if(mMissionPacket.mIsCouldClaimed) {
                    if(TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo()) {
                        ui.Lock();
                        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Double>("UGUI_Double", false, null, 1f, 1, mMissionPacket.mMission.mAward, mMissionPacket.mIndex);
                        Single<UGUIManager>.m_Instance.PushUp("UGUI_Double");
                    } else {
                        ui.BeginClaim(mMissionPacket.mIndex, 1);
                    }
                } else {
                    Single<MissionManager>.m_Instance.ResetSubmit();
                    Single<Global>.m_Instance.AndroidRequestMicFlag = true;
                    ui.Lock();
                    Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                        ui.Close(true, false, null, 1f);
                        Single<UGUIManager>.m_Instance.CloseUI("UGUI_NewMain", true, false);
                        Single<StageManager>.m_Instance.StartEndlessGame();
                        Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.EndlesMode);
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").isAfterEnterUnlock = false;
                    }, () => {
                        Single<StageManager>.m_Instance.BeginGame();
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UnLock();
                    });
                }
            });
        }

        public static Color claimColor = Extension.ParseToPercentColor(new Vector3(119f, 194f, 15f));
        public static Color goColor = Extension.ParseToPercentColor(new Vector3(87f, 87f, 87f));

        public void ParseMissionPacket(MissionPacket packet) {
            mMissionPacket = packet;
            Refresh();
        }

        /// <summary>
        /// 刷新第i个任务
        /// </summary>
        public void Refresh() {
            mName.text = Single<MissionManager>.m_Instance.GetMissionTitle(mMissionPacket.mMissionId);
            mDes.text = Single<MissionManager>.m_Instance.GetMissionDes(mMissionPacket.mMissionId);
            mProUp.fillAmount = mMissionPacket.mMission.GetProgressRate(mMissionPacket.mIsCouldClaimed);
            mProText.text = mMissionPacket.mMission.GetProgress(mMissionPacket.mIsCouldClaimed);
            mAwardNum.text = mMissionPacket.mMission.mAward.ToString();

            if(mMissionPacket.mIsCouldClaimed) {
                mOkBtn.color = claimColor;
                mOkDes.text = "CLAIM";
            } else {
                mOkBtn.color = goColor;
                mOkDes.text = "GO";
            }
        }
    }

    List<MissionUnit> missionList;

    public Text mCurCherry;
    public clTimerBetweenValue m_BtvAddCherry;
    public SkeletonGraphic sk;
    int AddCherryAudioCount;
    public clTimerBetweenValue m_BtvScaleItem;
    public clTimerBetweenValue m_BtvScaleItem2;
    public MissionUnit mCurFinishItem;

    public override void Init() {
        missionList = new List<MissionUnit>();

        for(int i = 1; i <= 3; i++) {
            GameObject obj = resource.ExtFindChild("board/sub_board/grid/item" + i).gameObject;
            missionList.Add(new MissionUnit(obj));
            missionList[i - 1].ParseMissionPacket(Single<MissionManager>.m_Instance.GetMissionPacket(i - 1));
        }        

        resource.ExtFindChild("board/boardUp/close").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            Close(false, false, () => {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain").RefreshMissionRedPoint();
            });
        });

        resource.ExtFindChild("board/Jump").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            BeginClaim(0, 1);
        });
        resource.ExtFindChild("board/Jump").gameObject.SetActive(Global.DEBUG_JumpMission);

        sk = resource.ExtFindChild("board/boardUp/cherryIcon/endAni").GetComponent<SkeletonGraphic>();

        mCurCherry = resource.ExtFindChild("board/boardUp/cherryIcon/cherryNum").GetComponent<Text>();

        float dur = 0.15f;
        m_BtvScaleItem = new clTimerBetweenValue(dur, 1, 0);
        m_BtvScaleItem2 = new clTimerBetweenValue(dur, 0, 1);

        float scaleRate = Extension.VerticalScreenGetScaleRate(1080, 1920);
        resource.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
    }

    public override void OnEnter(params object[] paras) {
        base.OnEnter(paras);
        sk.gameObject.SetActive(false);
        RefreshMission();
        UpdateCherryNum();
        step1Flag = false;
        step2Flag = false;
        isFinishing = false;
    }

    /// <summary>
    /// 刷新所有任务
    /// </summary>
    public void RefreshMission() {
        for(int i = 0; i < missionList.Count; i++) {
            missionList[i].Refresh();
        }
    }

    public void RefreshMission(int index) {
        missionList[index].Refresh();
    }

    public void UpdateCherryNum() {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    /// <summary>
    /// 增加樱桃
    /// </summary>
    public void AddCherry(int num) {
        m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);
        sk.gameObject.SetActive(true);
        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);
        Single<AudioManager>.m_Instance.AddSound("yintao");

        clTimerBetweenValue btv = m_BtvAddCherry;
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, () => {
            btv.mbIsStarted = true;
            AddCherryAudioCount = 0;
        });

        Single<Global>.m_Instance.mPlayerData.CancelStageGift();

        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    bool isFinishing = false;
    bool step1Flag = false;
    bool step2Flag = false;

    public void BeginClaim(int index, int doubleCount = 1) {
        Lock();
        m_BtvScaleItem.reset();
        m_BtvScaleItem2.reset();
        m_BtvScaleItem.mbIsStarted = true;
        mCurFinishItem = missionList[index];
        AddCherry(mCurFinishItem.mMissionPacket.mMission.mAward * doubleCount);
        Single<MissionManager>.m_Instance.FinishMission(mCurFinishItem.mMissionPacket.mIndex);

        Single<Global>.m_Instance.mPlayerData.SaveMission();

        isFinishing = true;
        step1Flag = false;
        step2Flag = false;
    }

    public override void Run(float SecTime) {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.E)) {
            BeginClaim(0, 1);
        }
#endif

        if(m_BtvScaleItem.mbIsStarted) {
            float scale = m_BtvScaleItem.fRun(SecTime);
            mCurFinishItem.mRoot.transform.localScale = new Vector3(scale, scale, scale);
            if(m_BtvScaleItem.isFinished()) {
                m_BtvScaleItem.mbIsStarted = false;
                mCurFinishItem.Refresh();
                m_BtvScaleItem2.mbIsStarted = true;
            }
        }

        if(m_BtvScaleItem2.mbIsStarted) {
            float scale = m_BtvScaleItem2.fRun(SecTime);
            mCurFinishItem.mRoot.transform.localScale = new Vector3(scale, scale, scale);
            if(m_BtvScaleItem2.isFinished()) {
                m_BtvScaleItem2.mbIsStarted = false;
                step2Flag = true;
            }
        }

        if(isFinishing && step1Flag && step2Flag) {
            step1Flag = false;
            step2Flag = false;
            isFinishing = false;
            UnLock();
        }

        if((m_BtvAddCherry != null) && (m_BtvAddCherry.mbIsStarted) && (!m_BtvAddCherry.mbIsFinished)) {
            if(++AddCherryAudioCount == 4) {
                AddCherryAudioCount = 0;
                Single<AudioManager>.m_Instance.AddSound("score");
            }
            mCurCherry.text = ((int)m_BtvAddCherry.fRun(SecTime)).ToString();
            if(m_BtvAddCherry.mbIsFinished) {
                m_BtvAddCherry = null;                
                step1Flag = true;
            }
        }
    }
}
