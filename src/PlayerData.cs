/*
 * Holds the player's persistent profile: stage progress and per-stage completion rates, cherries,
 * best mode scores, hero ownership and the selected hero, plus assorted flags. Init sets defaults,
 * restores mission slots through MissionManager, and then lays any JSON saved under the
 * PlayerPrefs key "playerData" over those defaults; SaveData writes the same keys back. Mission
 * state is stored separately under "mission2" through StorageExtension. ChangeHero and
 * ForceChangeHero load a hero's Spine skeleton and material, clone them, and put the clones on
 * both the in-game hero and the main UI's hero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

public class PlayerData
{
    /// <summary>
    /// Highest stage unlocked (1-based); stages below it count as cleared.
    /// </summary>
    private int mCurStageIndex;
    /// <summary>
    /// Stage whose gift is pending; 0 means none.
    /// </summary>
    private int mStageGiftIndex;
    /// <summary>
    /// Best completion rate per stage, at position stageIndex - 1, one entry per
    /// Global.MaxStageCount stage.
    /// </summary>
    private List<int> mStageCompleteRate;
    private int mCherryNum;
    public bool mIsSavePoster;
    public bool mIsShowHelpAtFirst;
    public Dictionary<StageManager.ModeType, int> mScoreList;
    public int mCompleteRateMemory;
    public int mEndlessScore;
    public int mEndlessMemoryScore;
    public bool mIsFirstBonus;
    public bool mIsFirstBonusAward;
    public bool m_IsOpenAudio;
    public int mCurUseHeroID;
    /// <summary>
    /// Heroes keyed by id from 1 to Global.HeroCount; SaveData and LoadData rely on these ids being
    /// contiguous.
    /// </summary>
    public Dictionary<int, HeroProp> mHeroPropList;
    private bool isCheckCameraPermission;

    public PlayerData()
    {
        Init ();
    }

    public bool IsCheckCameraPermission
    {
        set
        {
            isCheckCameraPermission = value;
        }

        get
        {
            return isCheckCameraPermission;
        }
    }

    /// <summary>
    /// Source assets of the hero loaded most recently; assetModel being non-null marks that the
    /// renderers now hold clones made by a hero change.
    /// </summary>
    private UnityEngine.Material matModel;
    private Spine.Unity.SkeletonDataAsset assetModel;

    /// <summary>
    /// The saved string is read first, then every field gets its default, and LoadData last
    /// overwrites only the keys present. Hero 1 is always owned and selected by default.
    /// </summary>
    public void Init()
    {
        mCurStageIndex = 1;
        mStageCompleteRate = new List<int>();
        for (int i = 0 ; i < Single<Global>.m_Instance.MaxStageCount; ++i)
        {
            mStageCompleteRate.Add(0);
        }

        mCherryNum = 0;
        mIsSavePoster = false;
        mIsShowHelpAtFirst = false;
        m_IsOpenAudio = true;
        var temData = UnityEngine.PlayerPrefs.GetString("playerData");
        mScoreList = new Dictionary<StageManager.ModeType, int>();
        InitHeroPropList();
        mHeroPropList[1].SetGetState(true);
        mCurUseHeroID = 1;
        mScoreList.Add(StageManager.ModeType.EndlesMode, 0);
        mScoreList.Add(StageManager.ModeType.HurdleMode, 0);
        mScoreList.Add(StageManager.ModeType.MarathonMode, 0);
        IsCheckCameraPermission = false;
        mStageGiftIndex = 0;
        mCompleteRateMemory = 0;
        mEndlessScore = 0;
        mIsFirstBonus = true;
        mIsFirstBonusAward = true;

        // Deserialize writes into MissionManager's slot list, so MissionManager must be
        // initialized before this runs.
        LoadMission();

        if (temData != null && temData != string.Empty)
        {
            LoadData(temData);
        }
    }


    public void SetStageGift(int index)
    {
        mStageGiftIndex = index;
    }

    public int GetStageGift()
    {
        return mStageGiftIndex;
    }

    public void CancelStageGift()
    {
        mStageGiftIndex = 0;
    }
     
    /// <summary>
    /// Ids 1 to 3 are free or social unlocks at price 0; ids 4 to 20 cost cherries, rising in steps
    /// of 50 for each pair. An id above 20 gets no entry.
    /// </summary>
    private void InitHeroPropList()
    {
        mHeroPropList = new Dictionary<int, HeroProp>();

        for (int i = 1; i <= Global.HeroCount; ++i )
        {
            switch(i)
            {
                case 1:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Free, 0);
                    }
                    break;
                case 2:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.FaceBook, 0);
                    }
                    break;
                case 3:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.LikeUs, 0);
                    }
                    break;
                case 4:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 50);
                    }
                    break;
                case 5:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 100);
                    }
                    break;
                case 6:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 100);
                    }
                    break;
                case 7:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 150);
                    }
                    break;
                case 8:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 150);
                    }
                    break;
                case 9:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 200);
                    }
                    break;
                case 10:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 200);
                    }
                    break;
                case 11:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 250);
                    }
                    break;
                case 12:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 250);
                    }
                    break;
                case 13:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 300);
                    }
                    break;
                case 14:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 300);
                    }
                    break;
                case 15:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 350);
                    }
                    break;
                case 16:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 350);
                    }
                    break;
                case 17:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 400);
                    }
                    break;
                case 18:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 400);
                    }
                    break;
                case 19:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 450);
                    }
                    break;
                case 20:
                    {
                        InitHeroProp(i, HeroProp.HeroGetType.Cherry, 450);
                    }
                    break;                                                                                                                                                          
            }         
        }       
    }

    /// <summary>
    /// Copies the current endless score into the remembered one.
    /// </summary>
    public void SyncEndlessScore()
    {
        mEndlessMemoryScore = mEndlessScore;
    }

    private void InitHeroProp(int id, HeroProp.HeroGetType type, int price)
    {
        mHeroPropList.Add(id, new HeroProp(id, type, price));
    }

    /// <summary>
    /// Every field goes into one JSON object under short keys; arrays are written in a fixed order
    /// (modes from EndlesMode to MarathonMode, heroes by id, stages by position) that LoadData
    /// reads back by position.
    /// </summary>
    public void SaveData()
    {
        Json.JsonObject rootObj = new Json.JsonObject();
        Json.JsonProperty temObj;

        temObj = new Json.JsonProperty(mCurStageIndex);
        rootObj["maxStage"]= temObj;

        temObj = new Json.JsonProperty(mIsSavePoster);
        rootObj["savePoster"] = temObj;

        temObj = new Json.JsonProperty(mIsShowHelpAtFirst);
        rootObj["isHelpShow"] = temObj;

        temObj = new Json.JsonProperty();
        for (int i=(int)StageManager.ModeType.EndlesMode;i<=(int)StageManager.ModeType.MarathonMode;++i)
        {
            temObj.Add(mScoreList[(StageManager.ModeType)i]);
        }
        rootObj["modeScore"] = temObj;

        temObj = new Json.JsonProperty(m_IsOpenAudio);
        rootObj["audiostate"] = temObj;

        temObj = new Json.JsonProperty(mCherryNum);
        rootObj["cherryNum"] = temObj;

        temObj = new Json.JsonProperty();
        for (int i=1;i<=mHeroPropList.Count;++i)
        {
           temObj.Add(mHeroPropList[i].CheckIsGet());
        }
        rootObj["heroProps"] = temObj;

        temObj = new Json.JsonProperty(mCurUseHeroID);
        rootObj["useHeroId"] = temObj;

        temObj = new Json.JsonProperty();
        for (int i = 0; i < mStageCompleteRate.Count; ++i)
        {
            temObj.Add(mStageCompleteRate[i]);
        }
        rootObj["stageRate"] = temObj;

        temObj = new Json.JsonProperty(IsCheckCameraPermission);
        rootObj["IsCheckCameraPermission"] = temObj;

        temObj = new Json.JsonProperty(mStageGiftIndex);
        rootObj["stageGift"] = temObj;

        temObj = new Json.JsonProperty(mCompleteRateMemory);
        rootObj["cpM"] = temObj;

        temObj = new Json.JsonProperty(mEndlessScore);
        rootObj["endlessScore"] = temObj;

        temObj = new Json.JsonProperty(mIsFirstBonus);
        rootObj["isFirstBonus"] = temObj;

        temObj = new Json.JsonProperty(mIsFirstBonusAward);
        rootObj["isFirstBonusA"] = temObj;

        string data = rootObj.ToString();
        UnityEngine.PlayerPrefs.SetString("playerData", data);
    }

    /// <summary>
    /// A missing key keeps the value Init gave it, except audio, which falls back to on, and
    /// cherries, which fall back to 0.
    /// </summary>
    public void LoadData(string data)
    {
        Json.JsonObject temHashTable = new Json.JsonObject(data);
        Json.JsonProperty temObj = temHashTable["maxStage"];
        if (temObj!=null)
            mCurStageIndex = (int)temObj.Number;

        temObj = temHashTable["savePoster"];
        if (temObj != null)
            mIsSavePoster = temObj.IsTrue;

        temObj = temHashTable["isHelpShow"];
        if (temObj != null)
            mIsShowHelpAtFirst = temObj.IsTrue;

        temObj = temHashTable["modeScore"];
        if (temObj!=null)
        {
            for (int i = (int)StageManager.ModeType.EndlesMode; i <= (int)StageManager.ModeType.MarathonMode; ++i) 
            {
                // Mode i reads element i - 2 of the saved array; SaveData wrote the modes in the
                // same ascending order.
                mScoreList[(StageManager.ModeType)i] = (int)temObj[i-2].Number;
            }
        }

        temObj = temHashTable["audiostate"];
        if (temObj == null)
        {
            m_IsOpenAudio = true;
        }
        else
        {
            m_IsOpenAudio = temObj.IsTrue;
        }

        temObj = temHashTable["cherryNum"];
        if (temObj == null)
        {
            mCherryNum = 0;
        }
        else
        {
            mCherryNum = (int)temObj.Number;
        }

        temObj = temHashTable["heroProps"];
        if (temObj != null)
        {
            for (int i = 0; i < temObj.Count; ++i)
            {
                // Array position i holds hero i + 1, matching the 1-based order SaveData used.
                mHeroPropList[i+1].SetGetState(temObj[i].IsTrue);
            }
        }

        temObj = temHashTable["useHeroId"];
        if (temObj!=null)
        {
            mCurUseHeroID =(int)temObj.Number;
        }

        temObj = temHashTable["stageRate"];
        if (temObj!=null)
        {
            for (int i = 0; i < temObj.Count ; ++i )
            {
                mStageCompleteRate[i] = (int)temObj[i].Number;
            }
        }
       // Every stage before the unlocked one is forced to 100 whatever was saved; for example,
       // with mCurStageIndex 4, stages 1 to 3 read 100.
       for(int i = 0; i < mCurStageIndex - 1; ++i)
        {
            mStageCompleteRate[i] = 100;
        }

        temObj = temHashTable["IsCheckCameraPermission"];
        if (temObj != null)
        {
            IsCheckCameraPermission = temObj.IsTrue;
        }

        temObj = temHashTable["stageGift"];
        if (temObj != null)
        {
            mStageGiftIndex = (int)temObj.Number;
        }

        temObj = temHashTable["cpM"];
        if (temObj != null)
        {
            mCompleteRateMemory = (int)temObj.Number;
        }

        temObj = temHashTable["endlessScore"];
        if (temObj != null)
        {
            mEndlessScore = (int)temObj.Number;
        }

        temObj = temHashTable["isFirstBonus"];
        if (temObj != null)
            mIsFirstBonus = temObj.IsTrue;


        temObj = temHashTable["isFirstBonusA"];
        if (temObj != null)
            mIsFirstBonusAward = temObj.IsTrue;
    }

    /// <summary>
    /// Stores MissionManager's serialized text as JSON data under the "mission2" name in
    /// PlayerPrefs; LoadMission reads it back from the same key.
    /// </summary>
    public void SaveMission()
    {
        StorageExtension.BeginSaveJson("mission2", StorageExtension.StorageType.PlayerPrefs, false);
        StorageExtension.SetJsonData("mission2", Single<MissionManager>.m_Instance.Serialize());
        StorageExtension.EndSaveJson("mission2");
    }

    public void LoadMission()
    {
        Json.JsonObject root= StorageExtension.Load(StorageExtension.StorageType.PlayerPrefs, "mission2", "txt", false);
        if(root!=null)
        {
            Json.JsonProperty obj = null;
            obj = root["mission2"];
            if(obj!=null)
            {
                Single<MissionManager>.m_Instance.Deserialize(obj.Value);
            }
        }
    }
    public HeroProp GetHeroProp(int id)
    {
        return mHeroPropList[id];
    }

    /// <summary>
    /// Works like ChangeHero but does not skip when the hero is already selected, and leaves hero 1
    /// to the assets already in the scene.
    /// </summary>
    public void ForceChangeHero(int id)
    {
        if (id == 1)
        {
            return;
        }
        mCurUseHeroID = id;

        UGUI_NewMain temUI = Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain");

        // The UI and the in-game hero are given the same clone pair below, so destroying the UI's
        // pair also releases what the game hero was using.
        var temData = temUI.heroSk.skeletonDataAsset;
        var temMat = temUI.heroSk.material;

        temUI.heroSk.skeletonDataAsset = null;
        temUI.heroSk.material = null;
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = null; 

        // The clones of the last change are released; before the first change these are the scene's own assets.
        if (assetModel != null)
        {
            UnityEngine.Object.Destroy(temData);
            UnityEngine.Object.Destroy(temMat);
        }

        // Asset paths follow "Spine/Hero/<id>/Character<id>_..."; clones are made so that the
        // assets loaded from Resources are never destroyed.
        assetModel = ResourcesLoader.loadResource<Spine.Unity.SkeletonDataAsset>("Spine/Hero/" + id.ToString() + "/Character" + id.ToString() + "_SkeletonData");
        matModel = ResourcesLoader.loadResource<UnityEngine.Material>("Spine/Hero/" + id.ToString() + "/Character" + id.ToString() + "_Material");

        temData = UnityEngine.Object.Instantiate( assetModel );
        temMat = UnityEngine.Object.Instantiate( matModel );

        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = temData;
        Single<Global>.m_Instance.mGameMain.mHeroSk.gameObject.GetComponent<UnityEngine.MeshRenderer>().material = temMat;
        Single<Global>.m_Instance.mGameMain.mHeroSk.Initialize(true);

        temUI.heroSk.skeletonDataAsset = temData;
        temUI.heroSk.material = temMat;
        temUI.heroSk.Initialize(true);
    }

    /// <summary>
    /// Does nothing if the hero is already selected. Otherwise it detaches the current assets,
    /// releases the previous clones, and puts fresh clones of the new hero on both renderers,
    /// re-initializing each.
    /// </summary>
    public void ChangeHero(int id)
    {
        if (mCurUseHeroID == id)
        {
            return;
        }
        mCurUseHeroID = id;

        UGUI_NewMain temUI = Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain");

        var temData = temUI.heroSk.skeletonDataAsset;
        var temMat = temUI.heroSk.material;

        temUI.heroSk.skeletonDataAsset = null;
        temUI.heroSk.material = null;
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = null; 

        // The clones of the last change are released; before the first change these are the scene's own assets.
        if (assetModel != null)
        {
            UnityEngine.Object.Destroy(temData);
            UnityEngine.Object.Destroy(temMat);
        }

        assetModel = ResourcesLoader.loadResource<Spine.Unity.SkeletonDataAsset>("Spine/Hero/" + id.ToString() + "/Character" + id.ToString() + "_SkeletonData");
        matModel = ResourcesLoader.loadResource<UnityEngine.Material>("Spine/Hero/" + id.ToString() + "/Character" + id.ToString() + "_Material");

        temData = UnityEngine.Object.Instantiate( assetModel );
        temMat = UnityEngine.Object.Instantiate( matModel );

        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = temData;
        Single<Global>.m_Instance.mGameMain.mHeroSk.gameObject.GetComponent<UnityEngine.MeshRenderer>().material = temMat;
        Single<Global>.m_Instance.mGameMain.mHeroSk.Initialize(true);

        temUI.heroSk.skeletonDataAsset = temData;
        temUI.heroSk.material = temMat;
        temUI.heroSk.Initialize(true);
    }

    public void UnLockHero(int id)
    {
        mHeroPropList[id].SetGetState(true);
    }

    /// <summary>
    /// Only deducts the price when the player can afford it; it does not mark the hero owned, which
    /// is UnLockHero's job.
    /// </summary>
    public bool PayHero(int id)
    {
        if (mCherryNum >= mHeroPropList[id].GetPrice())
        {
            mCherryNum -= mHeroPropList[id].GetPrice();
            return true;
        }

        return false;
    }

    public int GetCherryNum()
    {
        return mCherryNum;
    }

    public void AddCherryNum(int num)
    {
        mCherryNum += num;
  
    }

    /// <summary>
    /// Deducts only when the balance covers the cost and returns whether it did; the balance never
    /// drops below its value before the call.
    /// </summary>
    public bool CostCherry(int num)
    {
        if (mCherryNum >= num)
        {
            mCherryNum -= num;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies the new audio state at once and saves the profile right away.
    /// </summary>
    public void ChangeAudioState()
    {
        m_IsOpenAudio = !m_IsOpenAudio;

        if (m_IsOpenAudio)
        {
            Single<AudioManager>.m_Instance.OpenAudio();
        }
        else
        {
            Single<AudioManager>.m_Instance.CloseAudio();
        }

        SaveData();
    }
    public int GetMaxStageIndex()
    {
        return mCurStageIndex;
    }

    /// <summary>
    /// Only clearing the current frontier stage unlocks the next one and records a gift for it. For
    /// example, at stage 5, completing 5 sets the gift to 5 and unlocks 6, while replaying 3
    /// changes nothing.
    /// </summary>
    public void CompleteStage( int stageIndex )
    {
        if (stageIndex == mCurStageIndex)
        {
            SetStageGift(mCurStageIndex);
            mCurStageIndex = mCurStageIndex + 1;           
        }
    }


    /// <summary>
    /// Keeps the best rate; stageIndex is 1-based.
    /// </summary>
    public void SubmitStageRate( int stageIndex, int rate )
    {
        if (mStageCompleteRate[stageIndex - 1] < rate)
        {
            mStageCompleteRate[stageIndex - 1] = rate;
        }
    }

    public int GetStageRate( int stageIndex )
    {
        return mStageCompleteRate[stageIndex - 1];
    }


    public int GetModeScore(StageManager.ModeType mode)
    { 
        return mScoreList[mode];
    }

    /// <summary>
    /// The stored best only rises, but the score passed in is sent to that mode's leaderboard
    /// whether or not it is a new best.
    /// </summary>
    public void UpdateBestModeScore(StageManager.ModeType mode, int score)
    {
        if (mScoreList[mode] < score)
        {
            mScoreList[mode] = score;
        }

        // Submit LeadBoard
        switch(mode)
        {
            case StageManager.ModeType.EndlesMode:
                Single<SDKManager>.m_Instance.SubmitLeadBoardEndless(score);
                break;

            case StageManager.ModeType.HurdleMode:
                Single<SDKManager>.m_Instance.SubmitLeadBoardHurdles(score);
                break;

            case StageManager.ModeType.MarathonMode:
                Single<SDKManager>.m_Instance.SubmitLeadBoardMarathon(score);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Starts at hero 4, the first cherry-priced one, and looks only at the first hero not yet
    /// owned: the result is whether that one is affordable. For example, with heroes 4 and 5 owned
    /// and hero 6 at 100, 80 cherries give false.
    /// </summary>
    public bool CheckCouldBuyHero()
    {
        bool couldBuy = false;
        for (int i = 4; i <= mHeroPropList.Count; ++i)
        {
            if (!mHeroPropList[i].CheckIsGet())
            {
                if( mCherryNum >= mHeroPropList[i].GetPrice())
                {
                    couldBuy = true;
                }

                break;
            }
        }

        return couldBuy;
    }

    /// <summary>
    /// Per-hero record of its id, how it is obtained, its cherry price and whether the player owns
    /// it; ownership starts false.
    /// </summary>
    public class HeroProp
    {
        private int id;
        private bool isGet;
        public HeroGetType getType;
        public int price;

        public HeroProp(int _id,HeroGetType _getType, int _price = 0)
        {
            id = _id;
            getType = _getType;
            price = _price;
            isGet = false;
        }

        public void SetGetState(bool _isGet)
        {
            isGet = _isGet;
        }

        public bool CheckIsGet()
        {
            return isGet;
        }

        public int GetID()
        {
            return id;
        }

        public HeroGetType GetPayType()
        {
            return getType;
        }

        public bool CheckGetType(HeroGetType _getType)
        {
            return getType == _getType;
        }

        public int GetPrice()
        {
            return price;
        }

        public enum HeroGetType
        {
            Free,
            Cherry,
            FaceBook,
            LikeUs
        }

    }
}
