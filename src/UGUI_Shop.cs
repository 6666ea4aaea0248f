/*
 * Drives the hero shop panel. Init wires the grid tiles, the close button and the reward-video
 * button once. OnEnter refreshes the tiles, the cherry total and the video button each time the
 * panel opens, and Run animates the cherry counter every frame. A tile either selects an owned
 * hero, or unlocks one by paying cherries or by a timed task after a social-page call. comeFrom
 * comes from the first OnEnter argument and decides which screen is unlocked or refreshed
 * afterwards.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;
using IAP = TallaFen.Tools.IAP;

public class UGUI_Shop : UIBase
{
    public GameObject HeroGrid;
    public Text cherryNum;
    //1 main 2 chooselevel
    public int comeFrom = 0;
    public GameObject videoBtn;
    public Text mCurCherry;
    /// <summary>
    /// Set only by AddCherry and cleared by Run on the frame it finishes. Run ignores it until the
    /// delayed task sets mbIsStarted.
    /// </summary>
    public clTimerBetweenValue m_BtvAddCherry = null;
    public SkeletonGraphic sk;
    /// <summary>
    /// Cherry label of the level-choose panel. It is assigned in OnEnter, and written in Run, only
    /// when comeFrom is 2.
    /// </summary>
    public Text levelCherryNum;
    //每四次就发出一次音效
    int AddCherryAudioCount;
    public override void Init()
    {
        HeroGrid = resource.ExtFindChild("Content/mask/sv/grid").gameObject;
        UGUICtrl.FixedGridRange(HeroGrid.GetComponent<GridLayoutGroup>(), 2, Global.HeroCount);
        cherryNum = resource.ExtFindChild("Content/cherryNum").GetComponent<Text>();
        videoBtn = resource.ExtFindChild("Content/awardVideo").gameObject;
        // Both fields hold the same Text, so UpdateCherry and Run's count-up write one label.
        mCurCherry = cherryNum;
        sk = resource.ExtFindChild("Content/cherryIcon/endAni").GetComponent<SkeletonGraphic>();
        // Every handler returns early while the panel is locked, so a second tap cannot start
        // another video.
        videoBtn.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock()){
                return;
            }

            if(IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo()){
                Lock();
                // WatchVideoSuccess or WatchVideoUnsuccess cancels this AutoUnlock(5) and releases
                // the lock themselves.
                AutoUnlock(5);
                Single<Global>.m_Instance.whichShowAwardVideo = 7;
                Single<SDKManager>.m_Instance.ShowAwardVideo();
                Single<Global>.m_Instance.BigAdCount = 0;
            }else{
                Single<TipsManager>.m_Instance.Add(Single<LocalizationManager>.m_Instance.GetText(1037));
            }
        });
        for (int i = 0; i < Global.HeroCount; i++)
        {
            // Grid children are 0-based but hero ids start at 1, so child i carries id i+1. The
            // listener reads the id through tile, which is declared per iteration, because every
            // closure shares the single for-loop variable i and would see HeroCount.
            var tile = HeroGrid.transform.GetChild(i).gameObject;
            tile.AttachData(i + 1);
            HeroGrid.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                if(CheckIsLock()){
                    return;
                }
                
                var id = tile.GetAttachData<int>();
                PlayerData.HeroProp prop = Single<Global>.m_Instance.mPlayerData.GetHeroProp(id);

                // An owned hero is selected and the panel closes, and its callback unlocks
                // whichever screen opened the shop.
                if (prop.CheckIsGet())
                {
                    //使用
                    OpenBtnSound();
                    Single<Global>.m_Instance.mPlayerData.ChangeHero(id);
                    Close(callback: () =>
                    {
                        if (comeFrom == 1)
                        {
                            Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                        }
                        else if (comeFrom == 2)
                        {

                            Single<UGUIManager>.m_Instance.UnLockUI("UGUI_LevelChoose");
                        }
                    });
                }
                else
                {
                    //购买 
                    switch (prop.GetPayType())
                    {
                        case PlayerData.HeroProp.HeroGetType.FaceBook:
                            IAP.IxlatorIAPSDK.faceBook("sampleplaystudio", "YOUR_FACEBOOK_PAGE_ID");
                            // The unlock and its sound run in a timed task 2 seconds later, while
                            // the button sound plays at once.
                            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(2f, () =>
                            {
                                Single<AudioManager>.m_Instance.AddSound("open");
                                UnLockHero(tile, prop);
                            });
                            OpenBtnSound();
                            break;
                        case PlayerData.HeroProp.HeroGetType.LikeUs:
                            IAP.IxlatorIAPSDK.twitter("sampleplaystudio");
                            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(2f, () =>
                            {
                                Single<AudioManager>.m_Instance.AddSound("open");
                                UnLockHero(tile, prop);
                            });
                            OpenBtnSound();
                            break;
                        case PlayerData.HeroProp.HeroGetType.Cherry:
                            // When PayHero reports failure, only the invalid sound plays.
                            // UpdateCherry sets the label straight to the new total, with no
                            // count-up.
                            if (Single<Global>.m_Instance.mPlayerData.PayHero(id))
                            {
                                Single<AudioManager>.m_Instance.AddSound("open");
                                UnLockHero(tile, prop);
                                UpdateCherry();
                                // The opening screen's red point is refreshed. The level-choose
                                // screen also shows cherries, so its count is refreshed too.
                                if (comeFrom == 1)
                                {
                                    Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain").UpdateShopRedPoint();
                                }
                                else if (comeFrom == 2)
                                {
                                    Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").UpdateShopRedPoint();

                                    Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").UpdateCherryNum();
                                }
                            }
                            else
                            {
                                OpenInvalidSound();
                            }
                            break;

                    }
                }
            }
            );
        }

        resource.ExtFindChild("Content/close").gameObject.AttachUGUIOnClick((b) =>
        {
            if(CheckIsLock()){
                return;
            }
            OpenBtnSound();
            // Same close path as selecting a hero: the caller given by comeFrom is unlocked once
            // the close finishes.
            Close(callback: () =>
             {
                 if (comeFrom == 1)
                 {
                     Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                 }
                 else if (comeFrom == 2)
                 {

                     Single<UGUIManager>.m_Instance.UnLockUI("UGUI_LevelChoose");
                 }
             });
        });
    }

    /// <summary>
    /// Records the unlock, redraws the tile as owned and saves at once, so the purchase persists
    /// even if the panel is never closed.
    /// </summary>
    void UnLockHero(GameObject tile, PlayerData.HeroProp prop)
    {
        Single<Global>.m_Instance.mPlayerData.UnLockHero(prop.GetID());
        _UpdateHeroProp(tile, prop);
        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        sk.gameObject.SetActive(false);
        // A fetch starts only if no video is ready. The button stays hidden until Run's per-frame
        // UpdateVideoBtn sees the fetch succeed.
        if(!IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo()){
            IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
        }
        UpdateHeroProps();
        UpdateCherry();
        // paras[0] must be a boxed int. An empty array or another type throws here, after the
        // tiles and total were already refreshed.
        comeFrom = (int)paras[0];
        UpdateVideoBtn();
        
        if (comeFrom == 2)
        {
            levelCherryNum = Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").mCurCherry;
        }
    }

    public override void Run(float SecTime)
    {

#if UNITY_EDITOR
        // In the editor, pressing U runs the same reward path as a completed video.
        if (Input.GetKeyDown(KeyCode.U))
        {
            WatchVideoSuccess();
        }
#endif

        UpdateVideoBtn();
        // Runs only between the 0.7 s delayed start and the finish. The score sound plays on every
        // fourth such frame.
        if (m_BtvAddCherry != null && m_BtvAddCherry.mbIsStarted == true && m_BtvAddCherry.mbIsFinished == false)
        {
            AddCherryAudioCount++;
            if(AddCherryAudioCount == 4){
                AddCherryAudioCount = 0;
                Single<AudioManager>.m_Instance.AddSound("score");
            }
            // fRun is given the frame time, and its result is truncated to int for the label.
            mCurCherry.text = ((int)m_BtvAddCherry.fRun(SecTime)).ToString();
            if (comeFrom == 2)
            {
                levelCherryNum.text = mCurCherry.text;
            }
            // Checked after fRun, so the last value is written before the timer is dropped.
            if (m_BtvAddCherry.mbIsFinished == true)
            {
                m_BtvAddCherry = null;
            }
        }
    }
    public void UpdateVideoBtn(){
        if(IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo()){
            videoBtn.SetActive(true);
        }else{
            videoBtn.SetActive(false);
        }
    }

    void UpdateCherry()
    {
        cherryNum.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    void UpdateHeroProps()
    {
        // Hero ids 1..HeroCount map to grid children 0..HeroCount-1.
        for (int i = 1; i <= Global.HeroCount; i++)
        {
            PlayerData.HeroProp prop = Single<Global>.m_Instance.mPlayerData.GetHeroProp(i);
            GameObject tile = HeroGrid.transform.GetChild(i - 1).gameObject;
            _UpdateHeroProp(tile, prop);
        }
    }

    void _UpdateHeroProp(GameObject tile, PlayerData.HeroProp prop)
    {

        // Child 0 shows for an owned hero and child 2 for a locked one. Child 1 is never touched
        // here.
        if (prop.CheckIsGet())
        {
            tile.GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("shop_shop_MIANBAN1");
            tile.transform.GetChild(0).gameObject.SetActive(true);
            tile.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            tile.GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("shop_shop_MIANBAN2");
            tile.transform.GetChild(0).gameObject.SetActive(false);
            tile.transform.GetChild(2).gameObject.SetActive(true);
            switch (prop.GetPayType())
            {
                case PlayerData.HeroProp.HeroGetType.FaceBook:
                    tile.ExtFindChild("lock/des").GetComponent<Text>().text = "Like";
                    break;
                case PlayerData.HeroProp.HeroGetType.LikeUs:
                    tile.ExtFindChild("lock/des").GetComponent<Text>().text = "Follow";
                    break;
                case PlayerData.HeroProp.HeroGetType.Cherry:
                    tile.ExtFindChild("lock/des").GetComponent<Text>().text = prop.GetPrice().ToString();
                    break;

            }
        }

    }

    public void AddCherry(int num)
    {

        // Both ends are read before AddCherryNum changes the total. For example, 30 held and num
        // 20 gives a timer from 30 to 50.
        m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);
        sk.gameObject.SetActive(true);
        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);
        Single<AudioManager>.m_Instance.AddSound("yintao");
        
        clTimerBetweenValue btv = m_BtvAddCherry;
        // Counting starts 0.7 s later, once the icon animation has begun. Until then Run skips the
        // timer because mbIsStarted is false.
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, () =>
        {
            btv.mbIsStarted = true;
            AddCherryAudioCount = 0;
        });
        // Releases the lock the video button took and saves the new total at once, while the label
        // is still counting up.
        CancelAutoUnlock();
        UnLock();
        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    public void WatchVideoSuccess()
    {
        CancelAutoUnlock();
        AddCherry(20);
    }
    /// <summary>
    /// A failed video only releases the lock, and no cherries are added.
    /// </summary>
    public void WatchVideoUnsuccess(){
        CancelAutoUnlock();
        UnLock();
    }
}
