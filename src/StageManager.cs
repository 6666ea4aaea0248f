/*
 * Loads, runs, resets and tears down four game modes: numbered stage levels, an endless mode built
 * from ten recycled random platforms, a hurdle mode with three recycled traps, and a marathon mode
 * with leapfrogging grounds and backgrounds. Each Start method sets mCurModeType, loads a prefab
 * map under SceneRoot, starts the matching GameMain flow, adds a hero collider component and
 * creates the mode object that Update drives. The matching release method destroys the map and
 * that component, so a mode should be released before the next one is started. The update methods
 * compare the hero's x against moving thresholds to move objects that are behind the hero back out
 * in front of it. Fields such as modeGetScore, jumpCooler, HeroDefaultPos, mIsLandFirstGround and
 * the marathonBg objects are shared by several modes, which is why every Load and Reset sets them
 * again. Init must run first, because it finds the Scene root and creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡管理器
/// </summary>
public class StageManager : BaseManager<StageManager>
{
    /// <summary>
    /// Set to true the first time a failure opens the relive screen. While it stays true, later
    /// failures skip relive and go straight to the result screen.
    /// </summary>
    public bool isHaveRelive;
    //地图节点
    public GameObject SceneRoot;        //场景对象
    public GameObject StageModel;      //关卡对象
    public GameObject StageRoot;
    public GameObject MonsRoot;         //怪物节点
    public GameObject MoveGroundRoot;   //移动平台节点
    public GameObject FanRoot;          //风扇节点
    public GameObject EndFlag;

    /// <summary>
    /// Filled by LoadStage with the component from each child of the Monster node, in child order.
    /// The pause, resume and reset loops call every entry, so each child needs that component.
    /// </summary>
    public List<MonColliderCheck> MonsterList;          //怪物数据映射
    public List<MoveGround> MoveGroundList;         //移动平台数据映射
    public List<Fan> FanList;     //风扇数据映射

    public GameObject Hero;         //主角
    public GameMain mGameMain;

    public int CurStageIndex;       //关卡编号
    public float totalDis;        //关卡总长度

    /// <summary>
    /// Created by each Start method and called every time Update runs, so Update cannot run before
    /// one of the Start methods has been called.
    /// </summary>
    public ModeBase mCurMode;

    #region 以下为马拉松模式变量区
    public GameObject marathonModel;
    public GameObject marathonRoot;

    public GameObject marathonGround1;
    public GameObject marathonGround2;

    public MarathonConfig MaraConfig;
    /// <summary>
    /// Counts ground swaps in marathon mode. The next swap happens at hero x = mGroundIndex * 44 +
    /// 22.
    /// </summary>
    public int mGroundIndex;
    public bool mMarathonIsBegin;
    public bool mMarathonIsEnd;

    /// <summary>
    /// mMaraBgIndex sets the next background threshold, and mMaraBgCount (1 to 3) picks which
    /// background moves next. Both restart at 1 on load and on reset.
    /// </summary>
    public int mMaraBgIndex;
    public int mMaraBgCount;
    public GameObject marathonBg1;
    public GameObject marathonBg2;
    public GameObject marathonBg3;
    #endregion

    #region 以下为无尽模式变量区
    /// <summary>
    /// In endless mode this holds exactly ten platform nodes, and all index math wraps modulo 10.
    /// LoadEndless appends to it, so EndlessRealease must clear it before endless mode is loaded
    /// again.
    /// </summary>
    public List<EndlessNode> mEndlessNodeList;
 
    public GameObject endlessModel;
    public GameObject endlessRoot;
    public GameObject endlessDynamicGroundRoot;

    /// <summary>
    /// Ring index of the platform that will be recycled next. The node just before it, wrapping
    /// from 0 to 9, is always the rightmost platform.
    /// </summary>
    public int endlessIndex;

    private Transform cherryRoot;

    public clTimerBetweenValue endlessCherryMove;
    #endregion

    #region 障碍模式变量区
    public GameObject hurdleModel;
    public GameObject hurdleRoot;

    public GameObject hurdleTrap1;
    public GameObject hurdleTrap2;
    public GameObject hurdleTrap3;

    public GameObject hurdleGround1;
    public GameObject hurdleGround2;
    /// <summary>
    /// Counts hurdle ground swaps. The next swap happens at hero x = hurdleGroundIndex * 44 + 22.
    /// </summary>
    public int hurdleGroundIndex;
    /// <summary>
    /// hurdleTrapIndex counts trap moves and sets the next threshold. hurdleTrapCount cycles 1, 2,
    /// 3 to choose which trap jumps ahead.
    /// </summary>
    public int hurdleTrapIndex;
    public int hurdleTrapCount;

    /// <summary>
    /// Recomputed from distance by UpdateHurdleSpeed, and only while the hero is within
    /// hurdleAddSpeedDis of the start.
    /// </summary>
    public float hurdleSpeed;
    public float hurdleMinSpeed;
    public float hurdleMaxSpeed;
    public float hurdleAddSpeedDis;
    #endregion

    public ModeType mCurModeType;

    /// <summary>
    /// True while ground 1 is the one behind the hero. The swap methods flip it after each move so
    /// that the two grounds alternate.
    /// </summary>
    public bool mIsLandFirstGround;

    public Vector3 HeroDefaultPos;       //保存英雄的初始位置

    /// <summary>
    /// Raised both by AddScore and by GetDistance. GetDistance only ever raises it, so it holds the
    /// larger of the two.
    /// </summary>
    public int modeGetScore;        //当前模式已获得分数

    /// <summary>
    /// Counts down by one on each Update call. A jump is allowed only when it reaches 0.
    /// </summary>
    public int jumpCooler;

    public int moveGroundCooler;

    /// <summary>
    /// Each trap's y is drawn at random between these two values. The traps start at
    /// hurdleBeginXPos and are spaced hurdleDis apart.
    /// </summary>
    public float hurdleMinHeightPos = -5.8f;
    public float hurdleMaxHeightPos = -5f;
    public float hurdleBeginXPos = 10.57f;
    public float hurdleDis = 12f;

    private float saveHeroAnimationSpeed;

    /// <summary>
    /// Progress value in stage mode. BeginGame sets it to 0. FailGame offers relive only at 30 or
    /// more, and StageModeRelive checks it against 15.
    /// </summary>
    public int stageRate;

    /// <summary>
    /// Hero start height in endless and hurdle modes. It is also used as the previous platform
    /// height for the first endless node.
    /// </summary>
    private float defaultHeight = -1.4f;
    /// <summary>
    /// Width of one marathon background tile. The three tiles sit at 0, 9.6 and 19.2 after a reset.
    /// </summary>
    private float maraBgWidth = 9.6f;

    /// <summary>
    /// These bounds feed EndlessNode. A platform height is drawn between minHieght and the lower of
    /// maxHeight and the previous height plus maxJumpHeight. A platform width is drawn between
    /// minWidth and maxWidth.
    /// </summary>
    public static float minHieght = -2.2f;
    public static float maxHeight = 2.5f;
    public static float maxJumpHeight = 2.7908099f;  //=2.5-(-0.2908099f)  -0.2908099f为  地面高度 - 英雄站立时的高度  
    public static float minWidth = 0.67f;             //跳跃能跳过的最大平台差
    public static float maxWidth = 2.64f;         //能跳到第二马平台的最大平台差

    //地图关卡初始化，地图关卡数据映射
    public override bool Init(params object[] pParas)
    {
        // Sets up the lists that every mode relies on. The load methods clear or append to these
        // lists but never create them.
        SceneRoot = GameObject.Find("Scene");
        MonsterList = new List<MonColliderCheck>();
        MoveGroundList = new List<MoveGround>();

        #region 无尽模式预加载
        mEndlessNodeList = new List<EndlessNode>();
        #endregion

        FanList = new List<Fan>();

        mEndlessNodeList = new List<EndlessNode>();

        mGameMain = Global.m_Instance.mGameMain;

        return true;
    }

    #region 关卡模式
    /// <summary>
    /// 关卡模式开始游戏
    /// </summary>
    /// <param name="index">关卡编号</param>
    public void StartGame(int index)
    {
        // Order matters here. LoadStage sets originalPos and resets GameMain before
        // mGameMain.StartGame runs, and the collider component goes onto the hero object after
        // that.
        Global.m_Instance.ReloadBanner();
        Global.m_Instance.mGameMain.Hero.ResetLastMemory();
        mCurModeType = StageManager.ModeType.StageMode;
        LoadStage(index);
        mGameMain.StartGame();             //开始游戏主流程
        // Release removes this component, so every StartGame needs a matching Release. Without it
        // the hero would carry two of these components.
        mGameMain.HeroObj.AddComponent<HeroColliderCheck>();

        mCurMode = new StageMode(mGameMain);
    }

    /// <summary>
    /// 真正开始游戏
    /// </summary>
    public void BeginGame()
    {
        // Turns on the game logic that StartGame leaves paused, and sets the progress value back
        // to 0.
        mGameMain.IsGameStart = true;
        mGameMain.voiceFlag = false;
        mGameMain.voiceCount = 0;
        StageManager.m_Instance.stageRate = 0;
    }

    /// <summary>
    /// 障碍模式开始游戏
    /// </summary>
    public void HurdleBeginGame() 
    {
        // Adds the rigidbody before the force is applied to Hero.m_Rigidbody, then switches the
        // hero into the hurdleMove state.
        mGameMain.AddRigid();
        mGameMain.Hero.m_Rigidbody.AddForce(Vector3.up * 0.001f);
        mGameMain.IsGameStart = true;
        mGameMain.Hero.ChangeState("hurdleMove");
    }

    /// <summary>
    /// 动画播放完成后，游戏逻辑暂时暂停
    /// </summary>
    public void VirualPauseGame()
    {
        mGameMain.IsGameStart = false;
        // With the end flag's trigger turned off, the finish cannot fire a second time while the
        // win sequence plays.
        EndFlag.GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// 暂停游戏，只在暂停时调用
    /// </summary>
    public void PauseGame()
    {
        // Unlike DeadGame, this also calls mGameMain.Pause and leaves camera follow unchanged.
        // ResumeGame is its mirror.
        mGameMain.Pause();
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].Pause();
        }
        mGameMain.IsGameStart = false;
    }

    /// <summary>
    /// 游戏死亡
    /// </summary>
    public void DeadGame()
    {
        // Freezes the monsters and stops both game logic and camera follow. ReliveGame undoes
        // exactly these three things.
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].Pause();
        }
        mGameMain.IsGameStart = false;
        mGameMain.isCameraFollow = false;
    }

    public void ReliveGame()
    {
        // Undoes DeadGame: resumes the monsters and turns game logic and camera follow back on.
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].Resume();
        }
        mGameMain.IsGameStart = true;
        mGameMain.isCameraFollow = true;
    }

    /// <summary>
    /// 回复游戏，只在暂停停止后调用
    /// </summary>
    public void ResumeGame()
    {
        // Counterpart to PauseGame, covering the GameMain state, the monsters and the game-start
        // flag.
        mGameMain.Resume();
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].Resume();
        }
        mGameMain.IsGameStart = true;
    }

    /// <summary>
    /// 关卡地图加载
    /// </summary>
    /// <param name="index">关卡编号</param>
    private void LoadStage(int index)
    {
        CurStageIndex = index;

        // The prefab path is built from the stage number, so stage 3 loads Prefab/Stage/stage3.
        // The prefab needs a StageConfig plus the child nodes Monster, End/EndFlag, MoveGround and
        // Fan.
        StageModel = ResourcesLoader.loadResource<GameObject>("Prefab/Stage/stage" + index);
        StageRoot = GameObject.Instantiate(StageModel);
        mGameMain.camera.SetViewBoard(StageRoot.GetComponent<StageConfig>().LeftBoardPos, StageRoot.GetComponent<StageConfig>().RightBoardPos);
        StageRoot.transform.SetParent(SceneRoot.transform);

        mGameMain.camera.SetViewBoard(StageRoot.GetComponent<StageConfig>().LeftBoardPos, StageRoot.GetComponent<StageConfig>().RightBoardPos);

        MonsRoot = StageRoot.ExtFindChild("Monster").gameObject;
        EndFlag = StageRoot.ExtFindChild("End/EndFlag").gameObject;
        // The lists are cleared before they are filled, so reloading a stage does not keep entries
        // from the previous map.
        MonsterList.Clear();
        for (int i = 0; i < MonsRoot.transform.childCount; i++)
        {
            MonsterList.Add(MonsRoot.transform.GetChild(i).GetComponent<MonColliderCheck>());
        }

        MoveGroundRoot = StageRoot.ExtFindChild("MoveGround").gameObject;
        MoveGroundList.Clear();
        for (int i = 0; i < MoveGroundRoot.transform.childCount; i++)
        {
            MoveGroundList.Add(MoveGroundRoot.transform.GetChild(i).GetComponent<MoveGround>());
        }

        FanRoot = StageRoot.ExtFindChild("Fan").gameObject;
        FanList.Clear();
        for (int i = 0; i < FanRoot.transform.childCount; i++)
        {
            FanList.Add(FanRoot.transform.GetChild(i).GetComponent<Fan>());
        }

        // The first child of the stage root marks the spawn point. Its position is saved as the
        // hero origin, then the object is turned off.
        Global.m_Instance.mGameMain.originalPos = StageRoot.transform.GetChild(0).position;        //保存关卡出生位置

        //出生点关卡控制器在此关闭
        StageRoot.transform.GetChild(0).gameObject.SetActive(false);        

        Global.m_Instance.mGameMain.ResetGame();

        jumpCooler = 0;
        moveGroundCooler = 0;

        // Worked example: an end flag at local x 120 with a spawn at x 5 gives a total length of
        // 115. The flag uses its local x and the spawn uses its world x.
        totalDis = EndFlag.transform.localPosition.x - Global.m_Instance.mGameMain.originalPos.x;      //计算关卡总长度  
    }

    public void StageModeReset()
    {
        // Resets the stage in place without reloading it: every monster, moving platform and fan
        // goes back to its start state, the GameMain run is reset, and the progress display is set
        // to 0.
        Global.m_Instance.mGameMain.Hero.ResetLastMemory();
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].Reset();
        }
        for (int i = 0; i < MoveGroundList.Count; i++)
        {
            MoveGroundList[i].Reset();
        }
        for (int i = 0; i < FanList.Count; i++)
        {
            FanList[i].Reset();
        }
        mGameMain.ResetGame();
        moveGroundCooler = 0;

        //UGUI
        UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UpdateStageRate(0);
    }

    /// <summary>
    /// 游戏完成
    /// </summary>
    public void FinishGame()
    {
        // Pauses the logic and disables the flag, plays the win sound, and locks the run UI. After
        // a 0.8 second delay it opens the clear screen with the arguments 1 and 100.
        VirualPauseGame();
        AudioManager.m_Instance.AddSound("win");
        UGUIManager.m_Instance.LockUI("UGUI_GameRun");
        TimeTaskManager.m_Instance.AddAimTimeTask(0.8f, delegate ()
        {
            UGUIManager.m_Instance.OpenUI<UGUI_Clear>("UGUI_Clear",false,null,1,new object[] { 1, 100 });
        });
    }

    public void FailGame()
    {
        DeadGame();
        UGUIManager.m_Instance.LockUI("UGUI_GameRun");
        TimeTaskManager.m_Instance.AddAimTimeTask(0.8f, delegate ()
         {
             // Relive is offered only when the SDK check passes, no relive has happened yet and
             // stageRate is at least 30. For example, a failure at 25 always opens the result
             // screen with the argument 0.
             if (isHaveRelive || !TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo() || stageRate < 30)
             {
                 UGUIManager.m_Instance.OpenUI<UGUI_Clear>("UGUI_Clear",false,null,1,new object[] { 0, stageRate });
             }
             else
             {
                 isHaveRelive = true;
                 UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ForceHideTips();
                 UGUIManager.m_Instance.OpenUI<UGUI_Relive>("UGUI_Relive", false, null, 1,new object[] { 1, 0, stageRate });
             }
         });
    }

    public void StageModeRelive()
    {
        ReliveGame();
        // Passes true to Relive only when stageRate is below 15, and false from 15 upward.
        mGameMain.Hero.Relive(stageRate >= 15 ? false :true);
        mGameMain.Hero.m_HeroModel.SetActive(true);
        mGameMain.Hero.ChangeState("air");
    }

    #endregion


    #region 无尽模式

    /// <summary>
    /// 无尽模式失败
    /// </summary>
    public void ForeverModeFail()
    {
        // Stops logic and camera follow without pausing the monsters, then waits 0.8 seconds
        // before choosing between the result screen and the relive screen.
        mGameMain.IsGameStart = false;
        mGameMain.isCameraFollow = false;
        UGUIManager.m_Instance.LockUI("UGUI_GameRun");

        TimeTaskManager.m_Instance.AddAimTimeTask(0.8f, delegate ()
        {
            // Same rule as stage mode, except the threshold is a score of at least 2 and the mode
            // type is passed to the screen that opens.
            if (isHaveRelive || !TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo() || modeGetScore < 2)
            {
                UGUIManager.m_Instance.OpenUI<UGUI_NewClear>("UGUI_NewClear",false,null,1,new object[] { mCurModeType, modeGetScore});
            }
            else
            {
                isHaveRelive = true;
                UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ForceHideTips();
                UGUIManager.m_Instance.OpenUI<UGUI_Relive>("UGUI_Relive",false,null,1,new object[] {2, mCurModeType, modeGetScore });
            }
        });
    }

    public void ForeverModeRelive()
    {
        // Clears MissionManager's jump flag, restarts logic and camera follow, and always calls
        // Relive with false before putting the hero back in the air state.
        MissionManager.m_Instance.mIsJump = false;
        mGameMain.IsGameStart = true;
        mGameMain.isCameraFollow = true;
        mGameMain.Hero.Relive(false);
        mGameMain.Hero.m_HeroModel.SetActive(true);
        mGameMain.Hero.ChangeState("air");
    }

    //释放
    public void Release()
    {
        // Tears down stage mode: clears the object lists, destroys the map instance and the
        // HeroColliderCheck that StartGame added, then unloads assets that are no longer used.
        StageModel = null;
        mGameMain.ResetHeroTransform();

        MonsterList.Clear();
        MoveGroundList.Clear();
        FanList.Clear();

        GameObject.Destroy(StageRoot);
        StageRoot = null;

        GameObject.Destroy(mGameMain.HeroObj.GetComponent<HeroColliderCheck>());

        ResourcesLoader.unLoadUnuseAsset();
    }
    #endregion

    #region 障碍模式
    ///<summary>
    ///障碍模式开始游戏
    ///</summary>
    public void StartHurdleGame()
    {
        // Mirrors StartGame for hurdle mode. HurdleRealease removes the HeroColliderHurdle added
        // here.
        mCurModeType = StageManager.ModeType.HurdleMode;
        LoadHurdle();
        mGameMain.HurdleStartGame();
        mGameMain.HeroObj.AddComponent<HeroColliderHurdle>();

        mCurMode = new HurdleMode(mGameMain);
    }

    /// <summary>
    /// 障碍模式加载地图
    /// </summary>
    public void LoadHurdle()
    {
        hurdleModel = ResourcesLoader.loadResource<GameObject>("Prefab/Hurdle/HurdleMap");
        hurdleRoot = GameObject.Instantiate(hurdleModel);

        hurdleTrap1 = hurdleRoot.ExtFindChild("Trap/Trap1").gameObject;
        hurdleTrap2 = hurdleRoot.ExtFindChild("Trap/Trap2").gameObject;
        hurdleTrap3 = hurdleRoot.ExtFindChild("Trap/Trap3").gameObject;
        // The traps start at x 10.57, 22.57 and 34.57, each 12 apart, with a random height between
        // -5.8 and -5.
        hurdleTrap1.transform.localPosition = new Vector3(hurdleBeginXPos, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));
        hurdleTrap2.transform.localPosition = new Vector3(hurdleBeginXPos + hurdleDis, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));
        hurdleTrap3.transform.localPosition = new Vector3(hurdleBeginXPos + hurdleDis * 2, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));

        hurdleGround1 = hurdleRoot.ExtFindChild("Ground/HurdleGround1").gameObject;
        hurdleGround2 = hurdleRoot.ExtFindChild("Ground/HurdleGround2").gameObject;

        marathonBg1 = hurdleRoot.ExtFindChild("MarathonBg/m1").gameObject;
        marathonBg2 = hurdleRoot.ExtFindChild("MarathonBg/m2").gameObject;
        marathonBg3 = hurdleRoot.ExtFindChild("MarathonBg/m3").gameObject;
        // The counters start so that the first ground swap happens at x 66 and the first trap move
        // at x 28.57.
        hurdleGroundIndex = 1;
        hurdleTrapIndex = 0;
        hurdleTrapCount = 1;

        mIsLandFirstGround = true;

        HeroDefaultPos = new Vector3(5.71f, defaultHeight, 0);
        mGameMain.HeroObj.transform.localPosition = HeroDefaultPos;
        mGameMain.camera.SetViewBoard(0, 100000);
        hurdleRoot.transform.SetParent(SceneRoot.transform);
        mGameMain.Hero.ChangeState("idle");
        mGameMain.isCameraFollow = true;

        // Speed ramps from 2.5 to 4 over the first 50 units past the hero start position.
        hurdleMinSpeed = 2.5f;
        hurdleSpeed = hurdleMinSpeed;
        hurdleMaxSpeed = 4f;
        hurdleAddSpeedDis = 50;

        modeGetScore = 0;

        jumpCooler = 0;

        mMaraBgIndex = 1;
        mMaraBgCount = 1;
    }

    /// <summary>
    /// 障碍模式每帧更新
    /// </summary>
    public void HurdleUpdate()
    {
        UpdateHurdleSpeed();

        // Worked example: with index 0 the threshold is 10.57 + 1.5 * 12 = 28.57. Passing it moves
        // trap1 to trap3's x + 12 = 46.57. With index 1 the threshold is 40.57, and passing it
        // moves trap2 after trap1.
        if (mGameMain.HeroObj.transform.position.x >= hurdleBeginXPos + (hurdleTrapIndex + 1.5f) * hurdleDis)         //更换障碍转折点
        {
            hurdleTrapIndex++;
            if (hurdleTrapCount == 1)
            {
                hurdleTrap1.transform.localPosition = new Vector3(hurdleTrap3.transform.localPosition.x + hurdleDis, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos), 0);
                hurdleTrapCount = 2;
            }
            else if (hurdleTrapCount == 2)
            {
                hurdleTrap2.transform.localPosition = new Vector3(hurdleTrap1.transform.localPosition.x + hurdleDis, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos), 0);
                hurdleTrapCount = 3;
            }
            else
            {
                hurdleTrap3.transform.localPosition = new Vector3(hurdleTrap2.transform.localPosition.x + hurdleDis, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos), 0);
                hurdleTrapCount = 1;
            }
        }

        // With index 1 the threshold is 66. Passing it moves whichever ground is behind the hero
        // to 44 past the other one.
        if (mGameMain.HeroObj.transform.position.x >= hurdleGroundIndex * 44 + 22)         //更换地面转折点
        {
            ChangeHurdleGround();
        }

        // The return value is ignored. This call just raises modeGetScore from the distance before
        // the run UI redraws it.
        GetDistance();
        UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UpdateDistance();
        mGameMain.HurdleUpdate();
    }

    /// <summary>
    /// 随着英雄走动，速度会增加
    /// </summary>
    public void UpdateHurdleSpeed()
    {
        // Worked example: 25 units past the start gives Lerp(2.5, 4, 0.5) = 3.25. From 50 units
        // on, the value is no longer updated and stays where the last frame left it. Lerp clamps,
        // so a negative distance gives 2.5.
        float dis = mGameMain.HeroObj.transform.position.x - HeroDefaultPos.x;
        if (dis < hurdleAddSpeedDis)
        {
            hurdleSpeed = Mathf.Lerp(hurdleMinSpeed, hurdleMaxSpeed, dis / hurdleAddSpeedDis);
        }
    }

    /// <summary>
    /// 地面更换
    /// </summary>
    public void ChangeHurdleGround()
    {
        // Leapfrogs the ground behind the hero. After a reset the grounds are at 22 and 66, so the
        // first swap puts ground 1 at 110 and the next swap puts ground 2 at 154.
        if (mIsLandFirstGround)
        {
            hurdleGround1.transform.position = hurdleGround2.transform.position + new Vector3(44, 0, 0);
        }
        else
        {
            hurdleGround2.transform.position = hurdleGround1.transform.position + new Vector3(44, 0, 0);
        }

        hurdleGroundIndex++;
        mIsLandFirstGround = !mIsLandFirstGround;
    }

    public void HurdleReset()
    {
        mGameMain.Hero.ChangeState("idle");
        mGameMain.isCameraFollow = true;
        mGameMain.HeroObj.transform.localPosition = HeroDefaultPos;

        mGameMain.IsGameStart = false;

        // Puts hurdle mode back to the state LoadHurdle creates, without reloading the prefab. The
        // traps get new random heights, and the ground and background positions line up with the
        // restored counters.
        hurdleTrap1.transform.localPosition = new Vector3(hurdleBeginXPos, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));
        hurdleTrap2.transform.localPosition = new Vector3(hurdleBeginXPos + hurdleDis, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));
        hurdleTrap3.transform.localPosition = new Vector3(hurdleBeginXPos + hurdleDis * 2, Random.Range(hurdleMinHeightPos, hurdleMaxHeightPos));

        // These positions match the thresholds 66, 110 and so on. Ground n covers the span from
        // 44n - 22 to 44n + 22.
        hurdleGround1.transform.position = new Vector3(22, -3.64f, 0);
        hurdleGround2.transform.position = new Vector3(66, -3.64f, 0);

        marathonBg1.transform.localPosition = new Vector3(0, -0.19f, 0);
        marathonBg2.transform.localPosition = new Vector3(maraBgWidth, -0.19f, 0);
        marathonBg3.transform.localPosition = new Vector3(maraBgWidth * 2, -0.19f, 0);


        hurdleGroundIndex = 1;
        hurdleTrapIndex = 0;
        hurdleTrapCount = 1;

        mIsLandFirstGround = true;

        hurdleSpeed = hurdleMinSpeed;

        modeGetScore = 0;

        mMaraBgIndex = 1;
        mMaraBgCount = 1;
    }

    /// <summary>
    /// Destroys the hurdle map and the hurdle collider on the hero. Calling this before
    /// StartHurdleGame runs again prevents a second map and a second collider.
    /// </summary>
    public void HurdleRealease()
    {
        hurdleModel = null;

        GameObject.Destroy(hurdleRoot);
        hurdleRoot = null;

        ResourcesLoader.unLoadUnuseAsset();

        GameObject.Destroy(mGameMain.HeroObj.GetComponent<HeroColliderHurdle>());
    }
    #endregion

    #region 无尽模式
    public void StartEndlessGame()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.ScreamGoHero_gameAnalyticsMissionBegin("game");
        Global.m_Instance.ReloadBanner();
        mCurModeType = ModeType.EndlesMode;
        LoadEndless();
        mGameMain.EndlessStartGame();
        mGameMain.HeroObj.AddComponent<HeroColliderEndless>();

        mCurMode = new EndlessMode(mGameMain);

        HeroDefaultPos = new Vector3(5.71f, defaultHeight, 0);
        mGameMain.HeroObj.transform.localPosition = HeroDefaultPos;
        mGameMain.camera.SetViewBoard(0, 100000);
        mGameMain.AddRigid();
        mGameMain.Hero.ChangeState("idle");
        mGameMain.Hero.m_Rigidbody.AddForce(Vector2.up * 0.01f);        //解决idle中摄像机不动情况
        mGameMain.isCameraFollow = true;
    }

    /// <summary>
    /// 无尽模式加载
    /// </summary>
    public void LoadEndless()
    {
        // Builds a new timer on each load. The node list and cherries are then created from the
        // Cherry and DynamicGround children, ten of each.
        endlessCherryMove = new clTimerBetweenValue(1,0,0.1f);
        endlessModel = ResourcesLoader.loadResource<GameObject>("Prefab/Endless/EndlessMap");
        endlessRoot = GameObject.Instantiate(endlessModel);
        endlessRoot.transform.SetParent(SceneRoot.transform);
        endlessDynamicGroundRoot = endlessRoot.ExtFindChild("Ground/DynamicGround").gameObject;

        endlessIndex = 0;

        cherryRoot = endlessRoot.ExtFindChild("Cherry");

        // Node 0 is placed as if the previous platform were at height -1.4 with its right edge at
        // x 9.
        mEndlessNodeList.Add(new EndlessNode(endlessDynamicGroundRoot.transform.GetChild(0).gameObject, defaultHeight,9f,cherryRoot.GetChild(0).gameObject));
        // Nodes 1 to 9 each take their previous height and right edge from the node before them,
        // so the platforms form one chain that can always be jumped.
        for (int i = 1; i <= 9; i++)
        {
            mEndlessNodeList.Add(new EndlessNode(mEndlessNodeList[i - 1], endlessDynamicGroundRoot.transform.GetChild(i).gameObject,cherryRoot.GetChild(i).gameObject));
        }

        modeGetScore = 0;

        jumpCooler = 0;
    }

    /// <summary>
    /// 无尽模式每帧更新
    /// </summary>
    public void EndlessUpdate()
    {
        // Looks four nodes ahead in the ring. For example, endlessIndex 8 watches node 2 (12 -
        // 10). When the hero passes that node's center x, the oldest platform is recycled.
        int endlessIndexNext = endlessIndex + 4;
        if (endlessIndexNext > 9)
        {
            endlessIndexNext -= 10;
        }
        if (mGameMain.HeroObj.transform.position.x >= mEndlessNodeList[endlessIndexNext].xPos)
        {
            ChangeEndlessGround();
        }
        mGameMain.EndlessModeUpdate();
    }

    public void EndlessReset()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.ScreamGoHero_gameAnalyticsMissionBegin("game");
        MissionManager.m_Instance.ResetSubmit();
        Global.m_Instance.mGameMain.Hero.ResetLastMemory();
        mGameMain.HeroObj.SetActive(true);
        mGameMain.AddRigid();
        mGameMain.Hero.ChangeState("idle");
        mGameMain.isCameraFollow = true ;
        mGameMain.HeroObj.transform.localPosition = HeroDefaultPos;

        mGameMain.IsGameStart = false;
        mGameMain.Hero.m_Rigidbody.AddForce(Vector2.up * 0.01f);        //解决idle中摄像机不动情况

        // Rebuilds the whole chain from its start: node 0 from height -1.4 and edge 9, then each
        // later node from the one before it, resetting each EndlessGround along the way.
        mEndlessNodeList[0].ResetEndlessNode(defaultHeight, 9f);
        mEndlessNodeList[0].obj.GetComponent<EndlessGround>().Reset();
        for (int i = 1; i <= 9; i++)
        {
            mEndlessNodeList[i].ResetEndlessNode(mEndlessNodeList[i - 1]);
            mEndlessNodeList[i].obj.GetComponent<EndlessGround>().Reset();
        }

        modeGetScore = 0;
    }

    public void EndlessRealease()
    {
        // Clears the ten nodes so that the next LoadEndless starts from an empty list, then
        // destroys the map and the endless collider component.
        mEndlessNodeList.Clear();
        endlessModel = null;

        GameObject.Destroy(endlessRoot);
        endlessRoot = null;

        ResourcesLoader.unLoadUnuseAsset();

        GameObject.Destroy(mGameMain.HeroObj.GetComponent<HeroColliderEndless>());
    }

    public void ChangeEndlessGround()
    {
        // Worked example: with endlessIndex 0, lastIndex wraps to 9. Node 0 is rebuilt just past
        // node 9, which is the rightmost, and endlessIndex becomes 1, so node 0 is now the
        // rightmost.
        int lastIndex = endlessIndex - 1;
        if (lastIndex < 0)
        {
            lastIndex += 10;
        }
        mEndlessNodeList[endlessIndex].obj.GetComponent<EndlessGround>().Reset();
        mEndlessNodeList[endlessIndex].ResetEndlessNode(mEndlessNodeList[lastIndex]);
        endlessIndex++;
        if (endlessIndex > 9)
        {
            endlessIndex -= 10;
        }
        Debug.Log("ChangeEndlessGround");
    }
    //关卡节点数据结构
    public class EndlessNode
    {
        /// <summary>
        /// One endless platform: obj is the scaled ground block and cherry is its collectible. The
        /// fields record the jump from the previous platform that was used to place this one.
        /// </summary>
        public GameObject obj;
        public GameObject cherry;

        /// <summary>
        /// heightValue is the platform top. The block itself is drawn 5.5 below it.
        /// </summary>
        public float heightValue;
        public float width;
        public float rightBoardPos;
        /// <summary>
        /// Center x of the platform. EndlessUpdate compares the hero's x against it.
        /// </summary>
        public float xPos;

        /// <summary>
        /// time is drawn between 20% and 70% of the way from minTime to maxTime. The horizontal gap
        /// from the previous edge is 3.5 * time.
        /// </summary>
        public float time;
        public float relativeHeight;

        /// <summary>
        /// True when time falls in the first half of the minTime to maxTime window. CalculateCherry
        /// uses it to choose how the cherry height range is adjusted.
        /// </summary>
        public bool isBeforeApex;

        //上一个平台信息
        public float mLastGroundHeightPos;
        public float mLastGroundRightPos;

        /// <summary>
        /// Midpoint of minTime and maxTime. It is the same value that isBeforeApex is compared
        /// against.
        /// </summary>
        public float average;

        /// <summary>
        /// Builds a node from a bare previous height and right edge. The second constructor and the
        /// Reset methods repeat the same steps using a previous node.
        /// </summary>
        public EndlessNode(GameObject _obj, float lastGroundHeightPos, float lastGroundRightBoard, GameObject _cherry)
        {
            mLastGroundHeightPos = lastGroundHeightPos;
            mLastGroundRightPos = lastGroundRightBoard;
            obj = _obj;
            cherry = _cherry;

            // Worked example: with a previous height of -1.4, the ceiling is min(-1.4 + 2.79, 2.5)
            // = 1.39, so the new height is drawn from -2.2 to 1.39.
            float maxAvaiHeight = Mathf.Min(lastGroundHeightPos + StageManager.maxJumpHeight, StageManager.maxHeight);
            heightValue = Random.Range(StageManager.minHieght, maxAvaiHeight);
            width = Random.Range(StageManager.minWidth, StageManager.maxWidth);
            relativeHeight = heightValue - lastGroundHeightPos;

            // relativeHeight is at most about 2.79, which keeps 1 - 0.3225 * rh at or above about
            // 0.1, so the square root stays defined. When rh is 0, minTime is 0 and maxTime is
            // 1.5902. When rh is negative, 1 - sqrt goes below 0 and Max clamps it to 0.
            float minTime = Mathf.Max(0, 0.7951f * (1f - Mathf.Sqrt(1 - 0.3225f * relativeHeight)));
            float maxTime = 0.7951f * (1 + Mathf.Sqrt(1 - 0.3225f * relativeHeight));
            // For rh 0 the draw range is 0.318 to 1.113, and isBeforeApex is true when the draw is
            // below 0.7951.
            time = Random.Range(Mathf.Lerp(minTime, maxTime, 0.2f), Mathf.Lerp(minTime, maxTime, 0.7f));
            if (time < (minTime + maxTime) / 2f)
            {
                isBeforeApex = true;
            }
            else
            {
                isBeforeApex = false;
            }

            average = (minTime + maxTime) / 2f;

            // Worked example: previous edge 9, time 0.8 and width 1.5 give a right edge of 9 + 2.8
            // + 1.5 = 13.3 and a center at 12.55.
            rightBoardPos = lastGroundRightBoard + 3.5f * time + width;
            FixedObject();
        }


        /// <summary>
        /// Same as the first constructor, except the previous height and right edge come from
        /// lastNode.
        /// </summary>
        public EndlessNode(EndlessNode lastNode, GameObject _obj,GameObject _cherry)
        {
            mLastGroundHeightPos = lastNode.heightValue;
            mLastGroundRightPos = lastNode.rightBoardPos;
            obj = _obj;
            cherry = _cherry;

            float maxAvaiHeight = Mathf.Min(lastNode.heightValue + StageManager.maxJumpHeight, StageManager.maxHeight);
            heightValue = Random.Range(StageManager.minHieght, maxAvaiHeight);
            width = Random.Range(StageManager.minWidth, StageManager.maxWidth);
            relativeHeight = heightValue - lastNode.heightValue;

            float minTime = Mathf.Max(0, 0.7951f * (1f - Mathf.Sqrt(1 - 0.3225f * relativeHeight)));     //表示由高低扣垫脚高向低站时低姑娘落地时间，保证建议绝对大于0
            float maxTime = 0.7951f * (1 + Mathf.Sqrt(1 - 0.3225f * relativeHeight));
            time = Random.Range(Mathf.Lerp(minTime, maxTime, 0.2f), Mathf.Lerp(minTime, maxTime, 0.7f));
            if (time < (minTime + maxTime) / 2f)
            {
                isBeforeApex = true;
            }
            else
            {
                isBeforeApex = false;
            }

            average = (minTime + maxTime) / 2f;

            rightBoardPos = lastNode.rightBoardPos + 3.5f * time + width;
            FixedObject();
        }

        /// <summary>
        /// Same placement as the first constructor, but it reuses this node's existing obj and
        /// cherry.
        /// </summary>
        public void ResetEndlessNode(float lastGroundHeightPos,float lastGroundRightBoard)
        {
            mLastGroundHeightPos = lastGroundHeightPos;
            mLastGroundRightPos = lastGroundRightBoard;

            float maxAvaiHeight = Mathf.Min(lastGroundHeightPos + StageManager.maxJumpHeight, StageManager.maxHeight);
            heightValue = Random.Range(StageManager.minHieght, maxAvaiHeight);
            width = Random.Range(StageManager.minWidth, StageManager.maxWidth);
            relativeHeight = heightValue - lastGroundHeightPos;

            float minTime = Mathf.Max(0, 0.7951f * (1f - Mathf.Sqrt(1 - 0.3225f * relativeHeight)));
            float maxTime = 0.7951f * (1 + Mathf.Sqrt(1 - 0.3225f * relativeHeight));
            time = Random.Range(Mathf.Lerp(minTime, maxTime, 0.2f), Mathf.Lerp(minTime, maxTime, 0.7f));
            if (time < (minTime + maxTime) / 2f)
            {
                isBeforeApex = true;
            }
            else
            {
                isBeforeApex = false;
            }

            average = (minTime + maxTime) / 2f;

            rightBoardPos = lastGroundRightBoard + 3.5f * time + width;

            FixedObject();
        }

        /// <summary>
        /// 计算阳光出现位置
        /// </summary>
        public void CalculateCherry()
        {
            // Random.Range on ints excludes the max, so values 0 to 3 out of 0 to 9 place a cherry
            // 40% of the time. Otherwise the cherry is hidden.
            if (Random.Range(0, 10) < 4)
            {
                // All three values come from relativeHeight and time only, so they follow the jump
                // chosen for this node.
                float v = (relativeHeight + 4.9f * time * time) / time;
                float a = v / 9.8f;
                float b = v * v / 19.6f;

                // D and E are coefficients of the curve D * x^2 + E * x evaluated below. The
                // absolute value of that result is the lower candidate height above the previous
                // platform.
                float D = relativeHeight * (a * time - Mathf.Pow(a, 2)) - b * time * time + relativeHeight * Mathf.Pow(a, 2);
                D = D / (a * Mathf.Pow(time, 3) - Mathf.Pow(a, 2) * Mathf.Pow(time, 2));

                float E = time * time * b - relativeHeight * Mathf.Pow(a, 2);
                E = E / (a * time * time - a * a * time);

                // The cherry sits at the time midpoint of the jump, so horizontally it is halfway
                // across the gap.
                float x = time / 2f;
                float MoveDown = 0f;
                MoveDown = D * x * x + E * x;
                if (MoveDown < 0)
                {
                    MoveDown = -MoveDown;
                }

                // Upper candidate height. For time 0.8, x is 0.4 and MoveMax is -0.783 + 3.116 =
                // 2.333.
                float MoveMax = -4.892677f * x * x + 7.7889442f * x;

                // Before the midpoint there are three cases. When rh is above 1, the range becomes
                // the old MoveMax raised 40% toward 3.1, up to 3.1. When rh is from 0 to 1, the
                // floor is raised 40% and the ceiling lowered 20% of the gap. Otherwise the floor
                // is raised 40% and the ceiling lowered 50%. After the midpoint only the floor is
                // raised 40%.
                if (isBeforeApex)
                {
                    if (relativeHeight > 1f)
                    {
                        MoveDown = MoveMax;
                        MoveMax = 3.1f;
                        float dis = MoveMax - MoveDown;
                        MoveDown = MoveDown + dis * 0.4f;
                    }
                    else if (relativeHeight > 0f)
                    {
                        float dis = MoveMax - MoveDown;
                        MoveDown = MoveDown + dis * 0.4f;
                        MoveMax = MoveMax - dis * 0.2f;
                    }
                    else
                    {
                        float dis = MoveMax - MoveDown;
                        MoveDown = MoveDown + dis * 0.4f;
                        MoveMax = MoveMax - dis * 0.5f;
                    }
                }
                else
                {
                    float dis = MoveMax - MoveDown;
                    MoveDown = MoveDown + dis * 0.4f;
                }
            
                // Positions are measured from the previous platform's right edge and height, not
                // from this node's own.
                float xPos = 3.5f * x;
                cherry.transform.localPosition = new Vector3( mLastGroundRightPos + xPos, mLastGroundHeightPos + Random.Range(MoveDown, MoveMax), 0);
                cherry.transform.GetComponent<Cherry>().SetMoveRange();
            }
            else
            {
                // The cherry is not moved. Its component is only told to hide.
                cherry.transform.GetComponent<Cherry>().Hide();
            }
        }

        /// <summary>
        /// 类似构造函数
        /// </summary>
        /// <param name="lastNode">上一平台数据</param>
        public void ResetEndlessNode(EndlessNode lastNode)
        {
            // Recomputes every field from lastNode exactly as the second constructor does.
            // ChangeEndlessGround and EndlessReset rely on this.
            mLastGroundHeightPos = lastNode.heightValue;
            mLastGroundRightPos = lastNode.rightBoardPos;

            float maxAvaiHeight = Mathf.Min(lastNode.heightValue + StageManager.maxJumpHeight, StageManager.maxHeight);
            heightValue = Random.Range(StageManager.minHieght, maxAvaiHeight);
            width = Random.Range(StageManager.minWidth, StageManager.maxWidth);
            relativeHeight = heightValue - lastNode.heightValue;

            float minTime = Mathf.Max(0, 0.7951f * (1f - Mathf.Sqrt(1 - 0.3225f * relativeHeight)));     //表示由高低扣垫脚高向低站时低姑娘落地时间，保证建议绝对大于0
            float maxTime = 0.7951f * (1 + Mathf.Sqrt(1 - 0.3225f * relativeHeight));
            time = Random.Range(Mathf.Lerp(minTime, maxTime, 0.2f), Mathf.Lerp(minTime, maxTime, 0.7f));
            if (time < (minTime + maxTime) / 2f)
            {
                isBeforeApex = true;
            }
            else
            {
                isBeforeApex = false;
            }

            average = (minTime + maxTime) / 2f;

            rightBoardPos = lastNode.rightBoardPos + 3.5f * time + width;
            FixedObject();
        }

        /// <summary>
        /// Draws a new height, width and right edge, but relativeHeight, time, isBeforeApex,
        /// average and the previous-platform fields keep their old values, and CalculateCherry
        /// reads those stored values.
        /// </summary>
        public void Reset(EndlessNode lastNode)
        {
            float maxAvaiHeight = Mathf.Min(lastNode.heightValue + StageManager.maxJumpHeight, StageManager.maxHeight);
            heightValue = Random.Range(StageManager.minHieght, maxAvaiHeight);
            width = Random.Range(StageManager.minWidth, StageManager.maxWidth);
            float relativeHeight = heightValue - lastNode.heightValue;

            float minTime = Mathf.Max(0, 0.7951f * (1f - Mathf.Sqrt(1 - 0.3225f * relativeHeight)));     //表示由高低扣垫脚高向低站时低姑娘落地时间，保证建议绝对大于0
            float maxTime = 0.7951f * (1 + Mathf.Sqrt(1 - 0.3225f * relativeHeight));
            float time = Random.Range(Mathf.Lerp(minTime, maxTime, 0.2f), Mathf.Lerp(minTime, maxTime, 0.7f));
            rightBoardPos = lastNode.rightBoardPos + 3.5f * time + width;
            FixedObject();
        }

        /// <summary>
        /// 调整各个固定值
        /// </summary>
        public void FixedObject()
        {
            // The block is centered on the platform and dropped 5.5 below its top. xPos is set
            // here, so it always matches the current placement.
            obj.transform.localPosition = new Vector3(rightBoardPos - width / 2, heightValue - 5.5f, 0);
            // Scales the block's x by width / 0.44, so a width of 1.5 becomes a scale of about
            // 3.41, while its height scale stays fixed at 25.
            obj.transform.localScale = new Vector3(width / 0.44f, 25, 1);
            xPos = rightBoardPos - width / 2;
            CalculateCherry();
        }
    }
    #endregion

    #region 马拉松模式
    /// <summary>
    /// 马拉松模式开始游戏
    /// </summary>
    public void StartMarathonGame()
    {
        // Marathon mode adds the same HeroColliderCheck component as stage mode, and
        // MarathonRealse removes it again.
        mCurModeType = ModeType.MarathonMode;
        LoadMarathon();
        mGameMain.MarathonStartGame();
        mGameMain.HeroObj.AddComponent<HeroColliderCheck>();

        mCurMode = new MarathonMode(mGameMain);
    }

    /// <summary>
    /// 马拉松模式加载
    /// </summary>
    public void LoadMarathon()
    {
        marathonModel = ResourcesLoader.loadResource<GameObject>("Prefab/Marathon/MarathonMap");
        marathonRoot = GameObject.Instantiate(marathonModel);

        marathonGround1 = marathonRoot.ExtFindChild("Ground/MarathonGround1").gameObject;
        marathonGround2 = marathonRoot.ExtFindChild("Ground/MarathonGround2").gameObject;

        marathonBg1 = marathonRoot.ExtFindChild("MarathonBg/m1").gameObject;
        marathonBg2 = marathonRoot.ExtFindChild("MarathonBg/m2").gameObject;
        marathonBg3 = marathonRoot.ExtFindChild("MarathonBg/m3").gameObject;

        // Hero spawn position and the left camera border both come from the MarathonConfig on the
        // map root.
        MaraConfig = marathonRoot.GetComponent<MarathonConfig>();
        mGroundIndex = 1;
        mMarathonIsBegin = false;
        mMarathonIsEnd = false;

        mIsLandFirstGround = true;

        // The speed rate starts at 0. GetSpeedBarRate reports this same GameMain value.
        mGameMain.speedRate = 0;
        HeroDefaultPos = MaraConfig.HeroBornPos;
        mGameMain.HeroObj.transform.position = HeroDefaultPos;
        mGameMain.camera.SetViewBoard(MaraConfig.ViewleftBoard, 100000);
        marathonRoot.transform.SetParent(SceneRoot.transform);
        mGameMain.Hero.ChangeState("idle");
        mGameMain.isCameraFollow = true;

        mMaraBgIndex = 1;
        mMaraBgCount = 1;

        modeGetScore = 0;

        jumpCooler = 0;
    }

    /// <summary>
    /// 马拉松模式回复初始
    /// </summary>
    public void MarathonReset()
    {
        // Sets the position, begin and end flags, speed rate, ground tiles, background tiles and
        // score back to their values after loading, and leaves the logic stopped until a new
        // start.
        mGameMain.HeroObj.transform.position = HeroDefaultPos;
        mGroundIndex = 1;
        mMarathonIsBegin = false;
        mMarathonIsEnd = false;

        mIsLandFirstGround = true;

        mGameMain.Hero.ChangeState("idle");
        mGameMain.isCameraFollow = true;

        mGameMain.speedRate = 0f;

        // Same layout as hurdle mode. The first ground swap happens at x 66.
        marathonGround1.transform.position = new Vector3(22, -3.64f, 0);
        marathonGround2.transform.position = new Vector3(66, -3.64f, 0);

        marathonBg1.transform.localPosition = new Vector3(0, -0.19f, 0);
        marathonBg2.transform.localPosition = new Vector3(maraBgWidth,-0.19f, 0);
        marathonBg3.transform.localPosition = new Vector3(maraBgWidth * 2,-0.19f, 0);

        mMaraBgIndex = 1;
        mMaraBgCount = 1;

        mGameMain.IsGameStart = false;

        modeGetScore = 0;
    }

    /// <summary>
    /// 马拉松模式的每帧更新
    /// </summary>
    public void MarathonUpdate()
    {
        // Once FinishMarathon sets the end flag, all further marathon updates are skipped,
        // including the distance score.
        if (mMarathonIsEnd == true)
        {
            return;
        }

        // Same leapfrog rule as hurdle mode, using mGroundIndex.
        if (mGameMain.HeroObj.transform.position.x >= mGroundIndex * 44 + 22)         //更换地面转折点
        {
            ChangeMarathonGround();
        }

        // Worked example: thresholds fall every 14.4 units. At x 14.4, bg1 moves from 0 to 28.8,
        // after bg3 at 19.2. At x 28.8, bg2 moves to 38.4.
        if (mGameMain.HeroObj.transform.position.x >= mMaraBgIndex * (maraBgWidth * 1.5f))
        {
            ChangeMarathonBg();
        }
        GetDistance();
        UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UpdateDistance();
        mGameMain.MarathonUpdate();
    }

    public void ChangeMarathonBg()
    {
        // Cycles bg1, then bg2, then bg3, each time placing the chosen tile one width past the
        // tile that is currently rightmost.
        if (mMaraBgCount == 1)
        {
            marathonBg1.transform.localPosition = marathonBg3.transform.localPosition + new Vector3(maraBgWidth, 0);
            mMaraBgCount++;
        }
        else if (mMaraBgCount == 2)
        {
            marathonBg2.transform.localPosition = marathonBg1.transform.localPosition + new Vector3(maraBgWidth, 0);
            mMaraBgCount++;
        }
        else
        {
            marathonBg3.transform.localPosition = marathonBg2.transform.localPosition + new Vector3(maraBgWidth, 0);
            mMaraBgCount = 1;
        }
        mMaraBgIndex++;
    }

    /// <summary>
    /// 地面更换
    /// </summary>
    public void ChangeMarathonGround()
    {
        // Leapfrogs the marathon ground behind the hero to 44 past the other ground, then advances
        // the threshold.
        if (mIsLandFirstGround)
        {
            marathonGround1.transform.position = marathonGround2.transform.position + new Vector3(44, 0, 0);
        }
        else
        {
            marathonGround2.transform.position = marathonGround1.transform.position + new Vector3(44, 0, 0);
        }

        mGroundIndex++;
        mIsLandFirstGround = !mIsLandFirstGround;
    }

    /// <summary>
    /// Reports the flag that MarathonBeginMark sets. Load and Reset clear it.
    /// </summary>
    public bool checkMarathonIsBegin()
    {
        return mMarathonIsBegin;
    }

    public void MarathonBeginMark()
    {
        mMarathonIsBegin = true;
    }

    /// <summary>
    /// 马拉松模式完成
    /// </summary>
    public void FinishMarathon()
    {
        // Sets the end flag first, so MarathonUpdate stops before the result screen opens 0.8
        // seconds later with the mode and score.
        mMarathonIsEnd = true;
        mGameMain.IsGameStart = false;
        UGUIManager.m_Instance.LockUI("UGUI_GameRun");
        TimeTaskManager.m_Instance.AddAimTimeTask(0.8f, delegate ()
        {
           UGUIManager.m_Instance.OpenUI<UGUI_ClearEndless>("UGUI_ClearEndless",false,null,1,new object[] { mCurModeType, modeGetScore});
        });
    }
    #endregion

    #region 马拉松模式释放
    /// <summary>
    /// 马拉松模式释放
    /// </summary>
    public void MarathonRealse()
    {
        // Destroys the marathon map and the HeroColliderCheck component that StartMarathonGame
        // added.
        marathonModel = null;

        GameObject.Destroy(marathonRoot);
        marathonRoot = null;


        ResourcesLoader.unLoadUnuseAsset();

        GameObject.Destroy(mGameMain.HeroObj.GetComponent<HeroColliderCheck>());
    }
    #endregion
    #region 以下是杂项函数区
    public void AddScore()
    {
        // Increments both the mission submission count and the mode score, then redraws the run
        // UI.
        MissionManager.m_Instance.mMissionSubmit.mGetSocre++;
        modeGetScore++;
        UGUIManager.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").UpdateDistance();
    }

    public int GetScore()
    {
        return modeGetScore;
    }

    public int GetDistance()
    {
        // Worked example: a hero 3.27 units past the start gives (int) 32.7 = 32. modeGetScore
        // only changes when this value is higher, so points from AddScore are kept until the
        // distance passes them.
        int curScore = (int)((mGameMain.HeroObj.transform.localPosition.x - HeroDefaultPos.x) * 10);
        if (curScore > modeGetScore)
        {
            modeGetScore = curScore;
        }
        return modeGetScore;
    }

    public float GetSpeedBarRate()
    {
        return mGameMain.speedRate;
    }

    /// <summary>
    /// SetJumpCooler sets the counter to 10, so a jump is blocked for the next 10 Update calls.
    /// </summary>
    public bool CheckIsCouldJump()
    {
        return jumpCooler == 0;
    }
    public void SetJumpCooler()
    {
        jumpCooler = 10;
    }
    #endregion

    public void Update()
    {
        // Decrements the counter down to 0 and no further, then hands the call to the current mode
        // object.
        if (jumpCooler > 0)
        {
            jumpCooler--;
        }
        mCurMode.Update();

    }

    /// <summary>
    /// 游戏模式类型
    /// </summary>
    public enum ModeType
    {
        /// <summary>
        /// Explicit values starting at 1. The fail and finish screens receive this type as an
        /// argument.
        /// </summary>
        StageMode = 1,
        EndlesMode = 2,
        HurdleMode = 3,
        MarathonMode = 4,
    }

}
