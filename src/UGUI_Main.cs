using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UGUI_Main : UIBase {
    public GridLayoutGroup grid;
    public ScrollRect sr;
    public int curSrIndex;
    public bool isAutoMoving;
    public clTimerBetweenValue SrBtv;
    public float aimValue;
    public float moveCostTime;
    float perRate;

    public SkeletonGraphic heroSk;

    public Text min;
    public Text max;

    public override void Init() {
        gameanalyticsName = "MainMenu";

        grid = resource.ExtFindChild("centerDown/mask/sv/grid").GetComponent<GridLayoutGroup>();

        UGUICtrl.FixedGridRange(grid, 1, 6);

        heroSk = resource.ExtFindChild("hero").GetComponent<SkeletonGraphic>();

        resource.ExtFindChild("top/help").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            Lock();
            gameAnalyticsButton("Help");
            OpenBtnSound();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help");
            Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
        });

        resource.ExtFindChild("bottomLeft/rate").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Rate");
            TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        });

        resource.ExtFindChild("top/noads").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Noads");
            if(TallaFen.Tools.Shop.Shop.Inst.IsNoAds == false) {
                TallaFen.Tools.Shop.Shop.Inst.NoAds();
            }
        });

        resource.ExtFindChild("bottomRight/share").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Share");
            TallaFen.Tools.IAP.IxlatorIAPSDK.shareApp(
                Single<LocalizationManager>.m_Instance.GetTextByFormat(Application.platform == RuntimePlatform.IPhonePlayer ? 1011 : 1014,
                Single<Global>.m_Instance.mPlayerData.GetModeScore(StageManager.ModeType.EndlesMode)),
                Single<ScreenShotManager>.m_Instance.GetPosterPath(),
                TallaFen.Tools.Shop.Shop.Inst.AppName,
                TallaFen.Tools.Shop.Shop.Inst.AppID);
        });

        resource.ExtFindChild("bottomRight/restore").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Restore");
            TallaFen.Tools.Shop.Shop.Inst.Restore();
        });

        resource.ExtFindChild("bottomLeft/noads").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("LeaderBoard");
            TallaFen.Tools.IAP.IxlatorIAPSDK.showGameCenter();
        });

        resource.ExtFindChild("test").gameObject.AttachUGUIOnClick((GameObject b) => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                Close();
                Single<StageManager>.m_Instance.StartGame(Single<Global>.m_Instance.mGameMain.TestIndex);
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.StageMode);
            }, () => {
                Single<StageManager>.m_Instance.BeginGame();
            });
        });

        grid.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Level");
            Close(false, false, () => {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", false, null, 1.5f);
            }, 2);
        });
        grid.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Endless");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                Close();
                Single<StageManager>.m_Instance.StartEndlessGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.EndlesMode);
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").isAfterEnterUnlock = false;
            }, () => {
                Single<StageManager>.m_Instance.BeginGame();
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UnLock();
            });
        });
        grid.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Hurdles");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                Close();
                Single<StageManager>.m_Instance.StartHurdleGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.HurdleMode);
            }, () => {
                Single<StageManager>.m_Instance.HurdleBeginGame();
            });
        });

        grid.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => {
            if(CheckIsLock()) {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Marathon");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                Close();
                Single<StageManager>.m_Instance.StartMarathonGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.MarathonMode);
            }, () => {
                Single<StageManager>.m_Instance.BeginGame();
            });
        });

        perRate = (1f / 3f);
        isAutoMoving = false;
        moveCostTime = 0.1f;
        curSrIndex = 1;

        sr = resource.ExtFindChild("centerDown/mask/sv").GetComponent<ScrollRect>();

        min = resource.ExtFindChild("min").GetComponent<Text>();
        max = resource.ExtFindChild("max").GetComponent<Text>();

        EnterFinishCb = () => {
            if(!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst) {
                Lock();
            }
            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.2f, () => {
                ShowHelp();
            });
        };
    }

    public override void OnEnter(params object[] paras) {
        base.OnEnter(paras);
        UpdateRestoreButton();

        isAutoMoving = false;
        sr.verticalNormalizedPosition = 1;
        UpdateTitle();
        UpdateNoadsButton(!TallaFen.Tools.Shop.Shop.Inst.IsNoAds);
        ShowPushAd();
        ShowTestButton();
        ShowModeDes();
    }

    public override void virtualEnter(params object[] paras) {
        UpdateRestoreButton();
        sr.verticalNormalizedPosition = 1;
        isAutoMoving = false;
        UpdateTitle();
        ShowPushAd();
        ShowTestButton();
        ShowModeDes();
    }

    public void ShowModeDes() {
        grid.gameObject.ExtFindChild("item1/text").GetComponent<Text>().text =  Single<LocalizationManager>.m_Instance.GetText(1026);
        grid.gameObject.ExtFindChild("item2/text").GetComponent<Text>().text =  Single<LocalizationManager>.m_Instance.GetText(1027);
        grid.gameObject.ExtFindChild("item3/text").GetComponent<Text>().text =  Single<LocalizationManager>.m_Instance.GetText(1028);
        grid.gameObject.ExtFindChild("item4/text").GetComponent<Text>().text =  Single<LocalizationManager>.m_Instance.GetText(1029);
    }

    public void ShowTestButton() {
        resource.ExtFindChild("test").gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
    }

    public void ShowHelp() {        
        if(!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst) {
            _ShowHelp();
            Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst = true;
            Single<Global>.m_Instance.mPlayerData.SaveData();
        }
    }

    private void _ShowHelp() {
        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help");
        Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
    }

    public void ShowPushAd() {
    }

    public void UpdateRestoreButton() {
        resource.ExtFindChild("bottomRight/restore").gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
    }

    public void UpdateTitle() {
        resource.ExtFindChild("centerUp/titleUp").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1012);
        resource.ExtFindChild("centerUp/titleUp (1)").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1013);
    }

    public override void Run(float SecTime) {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.S)) {
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () => {
                Close();
                Single<StageManager>.m_Instance.StartMarathonGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.MarathonMode);
            }, () => {
                Single<StageManager>.m_Instance.BeginGame();
            });
        }
#endif
    }

    public void UpdateStage() {
        for(int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++) {
            GameObject curInstance = grid.transform.GetChild(i).gameObject;
            if(i + 1 > Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex()) {
                curInstance.GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("LOCK");
                curInstance.ExtFindChild("text").GetComponent<Text>().color = new Color(0.62f, 0.62f, 0.62f);

            } else {
                curInstance.GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("guan ka");
                curInstance.ExtFindChild("text").GetComponent<Text>().color = new Color(1f, 1f, 1f);
            }
        }
    }

    public void UpdateNoadsButton(bool isShow) {
        resource.ExtFindChild("top/noads").gameObject.SetActive(isShow);
    }
}
