using UnityEngine;

public class GameMain : MonoBehaviour {

    public bool IsGameStart;
    public enum GameState{
        Main, Gameing, End
    }

    public GameState gameState;
    public Hero Hero;

    public GameObject HeroObj;//Hero Object
    public GameObject HeroRoot;
    public Spine.Unity.SkeletonAnimation mHeroSk;
    public Spine.Unity.SkeletonAnimation mBgSk;
    public AudioSource AudioInput;

    public Vector3 originalPos;

    public float valueOfIdel = 0;
    public float valueOfMove = 0;
    public float valueOfMaxJump = 0;

    public float JumpMinHeight;
    public float JumpMaxHeight;

    public int TestIndex;

    public FollowCamera2D camera;

    public int minF = 0;
    public int maxF = 0;

    public bool isCameraFollow = false;

    private float MarathonSoundDis;

    public UGUI_GameRun gr;
    public bool isShowAD;
    public bool isStopMic;

    public float voiceValue;
    public bool voiceFlag;
    public int voiceCount;
    public int voiceNeedNum;

    public float MarathonMinSoundValue = -5f;
    public float MarathonManSoundValue = 5f;
    public int changeHeroIndex = 1;

    // Use this for initialization
    void Start () {

        isPause = false;

        Single<TipsManager>.m_Instance.Init();

        MarathonMinSoundValue = -5;
        MarathonManSoundValue = 5;
        MarathonSoundDis = MarathonManSoundValue - MarathonMinSoundValue;

        Single<Global>.m_Instance.Init();

        gameState = GameState.Main;
        IsGameStart = false;

		SetMicrophone ();

        Hero = new Hero(HeroObj);

        camera = new FollowCamera2D(Camera.main.gameObject, HeroObj, new Vector3 (1.5f, 0, -10),- 0.16f,30.2f, 1f);

        HeroObj.SetActive(false);
    }

    public void SetMicrophone()
    {

        if (!Single<Global>.m_Instance.AndroidRequestMicFlag)
        {
            return;
        }

        if (!Single<Global>.m_Instance.IsRequestMicphone && TallaFen.Tools.IAP.IxlatorIAPSDK.isHaveMicrophone() == 0)
        {
            return;
        }

        Single<Global>.m_Instance.IsRequestMicphone = true;


        if (Microphone.IsRecording(null))
        {
            return;
        }

        Microphone.End(null);

        Debug.Log("*****Get Mic:" + System.DateTime.Now.ToString());

        AudioInput.clip = Microphone.Start(null, true, 999, 44100);
        AudioInput.loop = true;

        while (!(Microphone.GetPosition(string.Empty) > 0))
        {

        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iPhoneSpeaker.ForceToSpeaker();
        }

    }

    public void ForceGetMicphone()
    {

        Microphone.End(null);

        AudioInput.clip = Microphone.Start(null, true, 999, 44100);
        AudioInput.loop = true;

        while (!(Microphone.GetPosition(string.Empty) > 0))
        {

        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iPhoneSpeaker.ForceToSpeaker();
        }

    }

    public void StopMicrophone()
    {
        
    }

    public void SetActionValue(float _valueOfIdel, float _valueOfMove, float _valueOfMaxJump)
    {
        valueOfIdel = _valueOfIdel;
        valueOfMove = _valueOfMove;
        valueOfMaxJump = _valueOfMaxJump;

        var ui = Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun");
        if (ui != null)
        {
            ui.UpdateInfo(_valueOfIdel, _valueOfMove, _valueOfMaxJump);
        }
    }

    public void StartGame()
    {

        Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();
        Single<StageManager>.m_Instance.isHaveRelive = false;
        HeroObj.SetActive(true);

        IsGameStart = false;
        gameState = GameState.Gameing;
        
        mHeroSk = HeroObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);

    }

    public void MarathonStartGame() {
        HeroObj.SetActive(true);

        IsGameStart = false;
        gameState = GameState.Gameing;
        
        mHeroSk = HeroObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);

    }

	public void HurdleStartGame() {
        HeroObj.SetActive(true);

        IsGameStart = false;
        gameState = GameState.Gameing;

        mHeroSk = HeroObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);
    }

    public void EndlessStartGame()
    {
        Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();
        Single<StageManager>.m_Instance.isHaveRelive = false;

        
		
        HeroObj.SetActive(true);
        
        IsGameStart = false;
        gameState = GameState.Gameing;
        
        mHeroSk = HeroObj.GetComponent<Spine.Unity.SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);

    }

    bool isPause;
    public void PauseProcess()
    {
        isPause = true;
    }

    public void ResumeProcess()
    {
        isPause = false;
    }

    void Update () {
        Single<TipsManager>.m_Instance.Update(Time.deltaTime);
        
        if (!isShowAD)
        {
            SetMicrophone();
             
        }
        if (gameState == GameState.Gameing && IsGameStart)
        {
            Single<StageManager>.m_Instance.Update();
        }
        
        Single<UGUIManager>.m_Instance.Update(Time.deltaTime);
        
        Single<TimeTaskManager>.m_Instance.Update(Time.deltaTime);

        Single<FadeManager>.m_Instance.Update(Time.deltaTime);

        Single<AudioManager>.m_Instance.Update(Time.deltaTime);
        Single<SDKManager>.m_Instance.UnScaleUpdate(Time.deltaTime);
    }

    public void StageModeUpdate()
    {
        voiceValue = GetAveragedVolume();

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.R))
        {
            this.Hero.m_Machine.ChangeState("win");
            Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
            Single<StageManager>.m_Instance.FinishGame();
            return;
        }
#endif

        if(gr != null)
        {
            int per = (int)(((HeroObj.transform.localPosition - originalPos).x / Single<StageManager>.m_Instance.totalDis) *  100);
            
            if(Single<StageManager>.m_Instance.stageRate < per)
            {
                Single<StageManager>.m_Instance.stageRate = per;

                if(Single<StageManager>.m_Instance.stageRate > 100)
                {
                    Single<StageManager>.m_Instance.stageRate = 100;
                }

                if(Single<StageManager>.m_Instance.stageRate < 0 )
                {
                    Single<StageManager>.m_Instance.stageRate = 0;
                }

                gr.UpdateStageRate(Single<StageManager>.m_Instance.stageRate);
            }
        }

        if (Single<StageManager>.m_Instance.stageRate >= 100 && !this.Hero.IsState(HeroStateBase.StateType.Win))
        {
            this.Hero.m_Machine.ChangeState("win");
            Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
            Single<StageManager>.m_Instance.FinishGame();
            return;
        }

        

        //normal
        if (voiceValue <= valueOfIdel)
        {
            if (this.Hero.IsState(HeroStateBase.StateType.Move))
            {
                this.Hero.m_Machine.ChangeState("idle");
            }
        }
        else if (voiceValue > valueOfIdel && voiceValue <= valueOfMove )
        {
            if (!Single<Global>.m_Instance.isShowTips) { 
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
            if (this.Hero.IsState(HeroStateBase.StateType.Idle) )
            {
                this.Hero.m_Machine.ChangeState("move");
            }
        }
        else if(voiceValue > valueOfMove)
        {
            jumpForceRate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
            jumpForceRate = Mathf.Min(jumpForceRate, 1);

            if (!Single<Global>.m_Instance.isShowTips) { 
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }

            if (Single<StageManager>.m_Instance.CheckIsCouldJump())
            {
                if (this.Hero.IsState(HeroStateBase.StateType.Idle) || 
                    this.Hero.IsState(HeroStateBase.StateType.Move) )
                {
                    Debug.Log("dasd");
                    this.Hero.m_Machine.ChangeState("jump", jumpForceRate);
                    Single<StageManager>.m_Instance.SetJumpCooler();
                }
            }
        }

        if (HeroObj.transform.position.y < -6)
        {
            Single<AudioManager>.m_Instance.AddSound("over");
            this.Hero.m_HeroModel.SetActive(false);
            Single<StageManager>.m_Instance.FailGame();
        }

        //PC test
        if (Input.GetKey(KeyCode.RightArrow) && this.Hero.IsState(HeroStateBase.StateType.Idle))
        {
            this.Hero.m_Machine.ChangeState("move");
        }


    }

    public float jumpForceRate = 0;
    public float speedRate = 0;

    //新增的无尽模式
    public void EndlessModeUpdate()
    {
        voiceValue = GetAveragedVolume();
        
        if (voiceValue <= valueOfIdel)
        {
            if (this.Hero.IsState(HeroStateBase.StateType.Move))
            {
                this.Hero.m_Machine.ChangeState("idle");
            }
        }
        else if (voiceValue > valueOfIdel && voiceValue <= valueOfMove)
        {
            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
            if (this.Hero.IsState(HeroStateBase.StateType.Idle))
            {
                this.Hero.m_Machine.ChangeState("move");
            }
        }
        else
        {
            jumpForceRate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
            jumpForceRate = Mathf.Min(jumpForceRate, 1);

            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
            if (Single<StageManager>.m_Instance.CheckIsCouldJump())
            {
                if (this.Hero.IsState(HeroStateBase.StateType.Idle) || this.Hero.IsState(HeroStateBase.StateType.Move))
                {
                    Single<MissionManager>.m_Instance.BeginJump();
                    this.Hero.m_Machine.ChangeState("jump", jumpForceRate);
                    Single<StageManager>.m_Instance.SetJumpCooler();
                }
            }
        }

        //PC test
        if (Input.GetKey(KeyCode.RightArrow) && this.Hero.IsState(HeroStateBase.StateType.Idle))
        {
            this.Hero.m_Machine.ChangeState("move");
        }

        if (HeroObj.transform.position.y < -6)
        {
            Single<AudioManager>.m_Instance.AddSound("over");

            this.Hero.m_HeroModel.SetActive(false);
            Single<StageManager>.m_Instance.ForeverModeFail();
        }
    }

    public void HurdleUpdate()
    {
        voiceValue = GetAveragedVolume();

        if (voiceValue > valueOfMove && Single<StageManager>.m_Instance.CheckIsCouldJump()) {
            if (this.Hero.IsState(HeroStateBase.StateType.HurdleMove)) {
                float rate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
                rate = Mathf.Min(rate, 1);

                this.Hero.m_Machine.ChangeState("hurdleJump", rate);
            }
        }
    }

    public void MarathonUpdate() {
        voiceValue = GetAveragedVolume();

        if (!Single<StageManager>.m_Instance.checkMarathonIsBegin()) {
            if (voiceValue >= MarathonMinSoundValue) {
                Single<StageManager>.m_Instance.MarathonBeginMark();
                this.Hero.ChangeState("maraMove");
            }
            
        } else {
            if (voiceValue < MarathonMinSoundValue) {
                this.Hero.ChangeState("fail");
                speedRate = 0;

                Single<StageManager>.m_Instance.FinishMarathon();
            }
        }
    }

	public float GetMarathonRunSpeed() {
        speedRate = ((voiceValue - MarathonMinSoundValue) / MarathonSoundDis);

        if (speedRate < 0) {
            speedRate = 0;
        }

        if (speedRate > 1) {
            speedRate = 1;
        }

        return speedRate;
    }

    public void MarathonResetGame() {
        gameState = GameState.End;
        IsGameStart = false;
        HeroObj.SetActive(true);
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;

        var rigid = HeroObj.GetComponent<Rigidbody2D>();

        if (rigid != null)
        {
            rigid.velocity = Vector2.zero;
        }

        Destroy(HeroObj.GetComponent<Rigidbody2D>());

        isCameraFollow = true;

        CoroutineHelper.Instance.DelayRunByFrame(5, () =>
        {
            var rigid2d = HeroObj.AddComponent<Rigidbody2D>();
            rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            gameState = GameState.Gameing;
        });

        this.Hero.ChangeState("idle");

    }

    void FixedUpdate()
    {
        if (gameState == GameState.Gameing)
        {
            if (IsGameStart)
            {
                Hero.Update(Time.fixedDeltaTime);
            }

            if (isCameraFollow)
            {
                camera.Update();
            }
        }
    }
    
    private float GetAveragedVolume()
    {
        
        if (!Single<Global>.m_Instance.IsRequestMicphone)
        {
            return -100.0f; 
        }


        int qSamples = 256;
        float refValue = 0.1f;

        float[] data = new float[qSamples];
        AudioInput.clip.GetData(data, (Microphone.GetPosition(null) - 255 + AudioInput.clip.samples) % AudioInput.clip.samples); // This is important See GetPosition doc
        float sum = 0;
        for (int i = 0; i < qSamples; i++)
        {
            sum += data[i] * data[i];
        }

        float rmsValue = Mathf.Sqrt(sum / qSamples);
        float dbValue = 20 * Mathf.Log10(rmsValue / refValue);

        if (dbValue < -160)
            dbValue = -160;

        return dbValue;
 
        
    }

    public bool JudgeIsCouldForwardMove()
    {
        return voiceValue > valueOfIdel;
    }

    public void InGameReset()
    {

        gameState = GameState.End;
        IsGameStart = false;
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;

        var rigid = HeroObj.GetComponent<Rigidbody2D>();

        if (rigid != null)
        {
            rigid.velocity = Vector2.zero;
        }


        Destroy(HeroObj.GetComponent<Rigidbody2D>());

        CoroutineHelper.Instance.DelayRunByFrame(5, () =>
        {
            var rigid2d = HeroObj.AddComponent<Rigidbody2D>();
            rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            IsGameStart = true;
            gameState = GameState.Gameing;
        });

        this.Hero.ChangeState("idle");

    }

    public void CloseBg()
    {
        mBgSk.gameObject.SetActive(false);
        mBgSk.timeScale = 0;
    }

    public void OpenBg()
    {
        mBgSk.gameObject.SetActive(true);
        mBgSk.timeScale = 0.5f;
    }

    float saveHeroAnimationSpeed = 0;

	public bool isJumpPause = false;
    public void Pause()
    {
        RemoveRigid();
        saveHeroAnimationSpeed = mHeroSk.timeScale;
        mHeroSk.timeScale = 0;
    }

    public void Resume()
    {
        AddRigid();
        mHeroSk.timeScale = saveHeroAnimationSpeed;
    }

    public void RemoveRigid()
    {
        Destroy(HeroObj.GetComponent<Rigidbody2D>());
    }

    public void AddRigid()
    {
        if (HeroObj.GetComponent<Rigidbody2D>() != null)
        {
            return;
        }
        var rigid2d = HeroObj.AddComponent<Rigidbody2D>();
        rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public void ResetHeroTransform()
    {
        HeroObj.transform.SetParent(HeroRoot.transform);

    }

    public void ResetGame()
    {
        gameState = GameState.End;
        IsGameStart = false;
        HeroObj.SetActive(true);
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;

        var rigid = HeroObj.GetComponent<Rigidbody2D>();

        if (rigid != null)
        {
            rigid.velocity = Vector2.zero;
        }


        Destroy(HeroObj.GetComponent<Rigidbody2D>());

        isCameraFollow = true;

        CoroutineHelper.Instance.DelayRunByFrame(5, () => {
            var rigid2d = HeroObj.AddComponent<Rigidbody2D>();
            rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            Hero.StandOnGround();
            gameState = GameState.Gameing;
        });

        this.Hero.ChangeState("idle");

    }

    void OnApplicationQuit()
    {
        
        Single<Global>.m_Instance.mPlayerData.SaveData();
        Single<Global>.m_Instance.mPlayerData.SaveMission();
    }

    void OnApplicationFocus(bool isFocus)
    {

        if (!isFocus)
        {
            if (IsGameStart)
            {
                if(isJumpPause)
                {
                    isJumpPause = false;
                }
                else
                {
                    Single<StageManager>.m_Instance.PauseGame();
                    Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_Pause>("UGUI_Pause");
                }
            }

            Single<Global>.m_Instance.mPlayerData.SaveData();
            Single<Global>.m_Instance.mPlayerData.SaveMission();
        }
        else
        {
            SetMicrophone();
        }

    }
}
