using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UGUI_LevelChoose : UIBase
{
    public GridLayoutGroup grid;
    public ScrollRect sr;
    public int curSrIndex;
    public bool isAutoMoving;
    public clTimerBetweenValue SrBtv;

    public float aimValue;
    public float moveCostTime;

    float perRate;

    public Text mCurCherry;
    public clTimerBetweenValue m_BtvAddCherry;
    public SkeletonGraphic sk;
    int AddCherryAudioCount;
    public class LevelUnit
    {
        public Text mName;
        public GameObject mLock;
        public GameObject mRate;
        public Text      mRateDes;
        public GameObject mProRoot;
        public Image     mProUp;
        public GameObject mProMask;
        public Text      mProDes;
        public GameObject mAwardRoot;
        public Image     mAwardImageAnimation;
        public LevelUnit(GameObject obj)
        {
            mLock = obj.ExtFindChild("lock").gameObject;
            mRate = obj.ExtFindChild("rate").gameObject;
            mRateDes = mRate.ExtFindChild("des").GetComponent<Text>();
            mAwardRoot = obj.ExtFindChild("reward").gameObject;
            mAwardImageAnimation = obj.ExtFindChild("icon").GetComponent<Image>();
            mName = obj.ExtFindChild("text").GetComponent<Text>();
            mProUp = obj.ExtFindChild("progress/up").GetComponent<Image>();
            mProMask = obj.ExtFindChild("progress/mask").gameObject;
            mProDes = obj.ExtFindChild("progress/des").GetComponent<Text>();
            mProRoot = obj.ExtFindChild("progress").gameObject;
        }
    }
    public List<LevelUnit> mLevelList;

    public ImageAnimationAgent mImageAnimation;

    public bool isDouble;
    public override void Init()
    {
        gameanalyticsName = "ChooseLevel";
        grid = resource.ExtFindChild("centerDown/mask/sv/grid").GetComponent<GridLayoutGroup>();
        sk = resource.ExtFindChild("cherryIcon/endAni").GetComponent<SkeletonGraphic>();
        mCurCherry = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();
        mImageAnimation = new ImageAnimationAgent(null);
        mImageAnimation.AddMotion("boom", new string[] { "yintao1",
                                                         "yintao2",
                                                         "yintao3",
                                                         "yintao4",
                                                         "yintao5",
                                                         "yintao6",
                                                         "yintao7",
                                                         "yintao8",
                                                         "yintao9",
                                                         "yintao10",
                                                         "yintao11" }, 0.5f, false, () => {
            if (isDouble)
            {
                AddCherry(200);
            }
            else
            {
                AddCherry(100);
            }

            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(1.7f, () => {
                Finish();
            });
                                                         });
        #region button
        resource.ExtFindChild("back").gameObject.AttachUGUIOnClick((b) => {
            if (CheckIsLock())
            {
                return;
            }

            gameAnalyticsButton("Back");
            OpenBtnSound();
            Close(false, false, () =>
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain");
            }, 2f);
        });

        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick((b) => {
            if (CheckIsLock())
            {
                return;
            }
            gameAnalyticsButton("Share");
            OpenBtnSound();
            Single<SDKManager>.m_Instance.ShowShare();
        });

        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick((b) => {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Rate");
            TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);

        });
        
        resource.ExtFindChild("dianzan").gameObject.AttachUGUIOnClick((b) => {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            TallaFen.Tools.IAP.IxlatorIAPSDK.faceBook("examplestudiopage", "YOUR_FACEBOOK_PAGE_ID");
            
        });
        
        
        
        resource.ExtFindChild("shop").gameObject.AttachUGUIOnClick((b) => {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Shop");
            Lock();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Shop>("UGUI_Shop", false, null, 1f, 2);
            Single<UGUIManager>.m_Instance.PushUp("UGUI_Shop");
            
        });

        resource.ExtFindChild("centerDown/upArrow").gameObject.AttachUGUIOnClick((b) => {

            if(CheckIsLock())
            {
                return;
            }
            OpenBtnSound();

            if (!isAutoMoving)
            {
                isAutoMoving = true;
                aimValue = sr.verticalNormalizedPosition + perRate;
                if (aimValue > 1)
                {
                    aimValue = 1;
                }
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue, false);
                SrBtv.mbIsStarted = true;
            }
            else
            {
                aimValue = aimValue + perRate;
                if (aimValue > 1)
                {
                    aimValue = 1;
                }
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue, false);
                SrBtv.mbIsStarted = true;
            }
            sr.vertical = false;
        });
        resource.ExtFindChild("centerDown/downArrow").gameObject.AttachUGUIOnClick((b) => {

            if(CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            if (!isAutoMoving)
            {
                isAutoMoving = true;
                aimValue = sr.verticalNormalizedPosition - perRate;
                if (aimValue < 0)
                {
                    aimValue = 0;
                }
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue, false);
                SrBtv.mbIsStarted = true;
            }
            else
            {
                aimValue = aimValue - perRate;
                if (aimValue < 0)
                {
                    aimValue = 0;
                }
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue, false);
                SrBtv.mbIsStarted = true;
            }
            sr.vertical = false;
        });
        #endregion
        mLevelList = new List<LevelUnit>();
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            GameObject levelObj = grid.transform.GetChild(i).gameObject;
            mLevelList.Add(new LevelUnit(levelObj));
            levelObj.AttachData(i + 1);
            levelObj.GetComponent<Button>().onClick.AddListener(() => {

                if(CheckIsLock())
                {
                    return;
                }
                int index = levelObj.GetComponent<AttachData>().GetData<int>();
                if(index <= Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
                {
                    OpenBtnSound();
                    Lock();
                    Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                        Close(true);
                        Single<StageManager>.m_Instance.StartGame(index);
                        Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.StageMode);
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").isAfterEnterUnlock = false;

                    }, () => {
                        Single<StageManager>.m_Instance.BeginGame();
                        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UnLock();
                    });
                }
                else
                {
                    OpenInvalidSound();
                }
            });
        }

        perRate = 1.0f / (Single<Global>.m_Instance.MaxStageCount / 2);
        isAutoMoving = false;
        moveCostTime = 0.1f;
        curSrIndex = 1;
        sr = resource.ExtFindChild("centerDown/mask/sv").GetComponent<ScrollRect>();
        
        m_ProgressBarLerp = new clTimerBetweenValue(0.5f, 0, 1, false);

        EnterFinishCb = () => {

            if(isHaveSpeGift && isNormalEnter)
            {
                Lock();
                TriggerBonus();

            }
        };
    }
    public void BeginSpeGift()
    {
        if(isHaveSpeGift)
        {
            Lock();
            TriggerBonus();
        }
        else
        {
            UnLock();
        }
    }
    public void TriggerBonus()
    {
        m_ProgressBarLerp.resetFloat(Single<Global>.m_Instance.mPlayerData.mCompleteRateMemory / 100f, 1);
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.5f, () => {
            m_ProgressBarLerp.mbIsStarted = true;
        });

    }
    public void PlayAni(bool _isDouble = false)
    {
        isDouble = _isDouble;

        Single<AudioManager>.m_Instance.AddSound("eating_fruit");

        if (isDouble)
        {
            AddCherry(200);
        }
        else
        {
            AddCherry(100);
        }

        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(1.7f, () => {
            Finish();
        });
    }
    public bool isNormalEnter;
    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        UpdateStage();
        isAutoMoving = false;
        ShowTitle();
        UpdateShopRedPoint();
        Single<Global>.m_Instance.mGameMain.HeroObj.SetActive(false);

        isNormalEnter = true;
        EnterEvent();
    }

    public override void virtualEnter(params object[] paras)
    {
        UpdateStage();
        isAutoMoving = false;
        ShowTitle();
        UpdateShopRedPoint();
        Single<Global>.m_Instance.mGameMain.HeroObj.SetActive(false);

        isNormalEnter = false;
        EnterEvent();
    }

    public void EnterEvent()
    {
        sk.gameObject.SetActive(false);
        UpdateCherryNum();
        SetSlideTo(Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex()-1);

        giftIndex = Single<Global>.m_Instance.mPlayerData.GetStageGift();
        isHaveSpeGift = giftIndex == 0 ? false : true;
        isDouble = false;
        if(isHaveSpeGift)
        {
            Lock();
            isAfterEnterUnlock = false;
            sr.enabled = false;
        }
    }
    public override void Run(float SecTime)
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.S))
        {
            AddCherry(50);
        }
#endif
        if(m_ProgressBarLerp.mbIsStarted)
        {
            float progress = m_ProgressBarLerp.fRun(Time.deltaTime);
            m_CurProgress.fillAmount = progress;
            int percent = (int)(progress * 100);
            m_CurText.text = percent.ToString() + "%";
            if(m_ProgressBarLerp.isFinished())
            {
                m_CurText.text = "100%";
                Debug.Log("1111");
                m_ProgressBarLerp.mbIsStarted = false;
                Lock();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Bonus>("UGUI_Bonus", false,()=> { OpenBonusProMask(); }, 1f, 1);
                Single<UGUIManager>.m_Instance.PushUp("UGUI_Bonus");
            }
        }
        mImageAnimation.Run(SecTime);

        if (SrBtv != null && isAutoMoving && !SrBtv.isFinished())
        {
            sr.verticalNormalizedPosition = SrBtv.fRun(SecTime);
            if (SrBtv.isFinished())
            {
                isAutoMoving = false;
                sr.vertical = true;
            }
        }

        if (m_BtvAddCherry != null && m_BtvAddCherry.mbIsStarted && !m_BtvAddCherry.mbIsFinished)
        {
            AddCherryAudioCount++;
            if(AddCherryAudioCount == 4)
            {
                AddCherryAudioCount = 0;
                Single<AudioManager>.m_Instance.AddSound("score");
            }

            mCurCherry.text = ((int)m_BtvAddCherry.fRun(SecTime)).ToString();
            if(m_BtvAddCherry.mbIsFinished)
            {
                m_BtvAddCherry = null;
            }
        }


    }

    public void UpdateShopRedPoint()
    {
        resource.ExtFindChild("shop/redPoint").gameObject.SetActive(Single<Global>.m_Instance.mPlayerData.CheckCouldBuyHero());

    }
    public void ShowTitle()
    {
        resource.ExtFindChild("title").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1026);
    }
    public int giftIndex;
    public bool isHaveSpeGift;

    public clTimerBetweenValue m_ProgressBarLerp;
    public Image m_CurProgress;
    public Text m_CurText;
    public GameObject mCurProMask;
    public void OpenBonusProMask()
    {
        mCurProMask.SetActive(true);
    }

    public void UpdateOneStage(int i)
    {
            if (i + 1 > Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
            {
                mLevelList[i].mName.transform.localPosition = Vector3.zero;
                mLevelList[i].mLock.SetActive(true);
                mLevelList[i].mRate.SetActive(false);
                mLevelList[i].mName.color = new Color(159 / 255f, 159 / 255f, 159 / 255f);
                mLevelList[i].mProRoot.SetActive(false);
            }
            else
            {
                mLevelList[i].mName.transform.localPosition = new Vector3(0, 27.73f, 0);
                mLevelList[i].mLock.SetActive(false);
                mLevelList[i].mRate.SetActive(true);
                mLevelList[i].mName.color = new Color(1, 1, 1);
                mLevelList[i].mProRoot.SetActive(true);

                mLevelList[i].mRateDes.text = Single<Global>.m_Instance.mPlayerData.GetStageRate(i+1).ToString() + "%";

                int stageIndex = i + 1;
                if (stageIndex == Single<Global>.m_Instance.mPlayerData.GetStageGift())
                {
                    int giftRate = Single<Global>.m_Instance.mPlayerData.mCompleteRateMemory;
                    if (Single<Global>.m_Instance.mPlayerData.GetStageRate(i + 1) != 100)
                    {
                        if (giftRate < Single<Global>.m_Instance.mPlayerData.GetStageRate(i + 1))
                        {
                            giftRate = Single<Global>.m_Instance.mPlayerData.GetStageRate(i + 1);
                        }
                    }
                    mLevelList[i].mProUp.fillAmount = giftRate / 100.0f;
                    mLevelList[i].mProMask.SetActive(false);
                    mLevelList[i].mProDes.text = giftRate.ToString() + "%";
                    m_CurProgress = mLevelList[i].mProUp;
                    m_CurText = mLevelList[i].mProDes;
                    mCurProMask = mLevelList[i].mProMask;
                }
                else if (stageIndex < Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
                {
                    mLevelList[i].mProUp.fillAmount = 1;
                    mLevelList[i].mProMask.SetActive(true);
                    mLevelList[i].mProDes.text = "100%";
                }
                else
                {
                    mLevelList[i].mProUp.fillAmount = Single<Global>.m_Instance.mPlayerData.GetStageRate(i + 1) / 100.0f;
                    mLevelList[i].mProMask.SetActive(false);
                    mLevelList[i].mProDes.text = Single<Global>.m_Instance.mPlayerData.GetStageRate(i+1).ToString() + "%";
                }
            }
    }
    public void UpdateStage()
    {
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            UpdateOneStage(i);
        }

    }

    public void UpdateCherryNum()
    {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    public void AddCherry(int num)
    {
        m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(),
            Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num, false);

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
        CancelAutoUnlock();
        UnLock();
        Single<Global>.m_Instance.mPlayerData.CancelStageGift();
        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    public void SetSlideTo(int index)
    {
        sr.verticalNormalizedPosition = 1 - Extension.ScrollViewVerticalOnCenter(grid, Single<Global>.m_Instance.MaxStageCount, 864.5f, 430.0f, index);
    }
    public void Finish()
    {
        Debug.Log("111");
        UnLock();
        sr.enabled = true;
    }
}
