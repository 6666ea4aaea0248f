/*
 * Drives the in-game HUD. Init runs once to cache child widgets and wire the pause and camera
 * on/off buttons. OnEnter stores the mode passed as its first parameter and shows only the widgets
 * that mode uses; Reset reapplies most of that setup for the stored mode. Game code pushes changes
 * through the public Update/Show methods, and Run, called every frame, fades the tips text and
 * refreshes the speed bar. The camera preview is guarded by isStartCamera, which the buttons,
 * EndCamera and ShowCameraWindow all check, and a single WebCamTexture is created lazily and
 * reused afterwards.
 */
using UnityEngine;
using UnityEngine.UI;


public class UGUI_GameRun : UIBase
{
    public StageManager.ModeType curMode;
    public Text score;
    public Slider speed;
    public Text speedDes1;
    public Text speedDes2;
    /// <summary>
    /// Set by ShowDistance: true in every mode except StageMode. UpdateDistance writes the score
    /// only while it is true.
    /// </summary>
    private bool isHaveDistance;
    /// <summary>
    /// Set by ShowSpeedBar: true only in MarathonMode. It gates UpdateSpeedBar, which Run calls
    /// every frame.
    /// </summary>
    private bool isHaveSpeedBar;
    public Text tx;
    public Text tx1;
    public Text tx2;
    public Text tx3;
    public Slider sl;
    public Text cherryNum;
    public Text tips;
    public Animator cherryAni;
    /// <summary>
    /// Drives the tips fade: once StartHideTips starts it, Run passes each frame's time to fRun and
    /// uses the result as the text's alpha until the timer reports finished.
    /// </summary>
    public clTimerBetweenValue tipsBtv;
    private RawImage mCameraImage;
    private WebCamTexture mWebCameraTexture;
    private bool isFrontCamera;
    /// <summary>
    /// True while the preview is running. It must be set after StartCamera and cleared after
    /// EndCamera, because both return early on the flag and would otherwise do nothing.
    /// </summary>
    private bool isStartCamera;
    private GameObject mCameraOn;
    private GameObject mCameraOff;
    public Text rate;
    public bool isShowTips;




    /// <summary>
    /// Widget references are looked up by child path here and nowhere else, so OnEnter, Run and the
    /// Update methods all depend on this having run first.
    /// </summary>
    public override void Init()
    {
        gameanalyticsName = "GameScene";
        tx = resource.ExtFindChild("SoundValue").GetComponent<Text>();
        sl = resource.ExtFindChild("Slider").GetComponent<Slider>();
        GameRunSliderDrag slDrag = sl.gameObject.AddComponent<GameRunSliderDrag>();
        slDrag.sl = sl;
        sl.onValueChanged.AddListener(delegate { slDrag.OnSliderDrag(); });
        tx1 = resource.ExtFindChild("v1").GetComponent<Text>();
        tx2 = resource.ExtFindChild("v2").GetComponent<Text>();
        tx3 = resource.ExtFindChild("v3").GetComponent<Text>();
        score = resource.ExtFindChild("Score").GetComponent<Text>();
        speed = resource.ExtFindChild("marathon/speedSlider").GetComponent<Slider>();
        speedDes1 = resource.ExtFindChild("marathon/des1").GetComponent<Text>();
        speedDes2 = resource.ExtFindChild("marathon/des2").GetComponent<Text>();
        cherryNum = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();
        rate = resource.ExtFindChild("rate").GetComponent<Text>();
        cherryAni = cherryNum.GetComponent<Animator>();
        // Taps are ignored while the UI is locked; otherwise the stage is paused and this screen
        // locked before the pause screen opens, so repeated taps do nothing.
        resource.ExtFindChild("Pause/click").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Pause");
            Single<StageManager>.m_Instance.PauseGame();
            Lock();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Pause>("UGUI_Pause");
        });
        mCameraOn = resource.ExtFindChild("ctrlCameraOn").gameObject;
        // With permission already granted, the preview starts and the on/off buttons swap;
        // otherwise isJumpPause is set on the game main object before the platform permission
        // request.
        resource.ExtFindChild("ctrlCameraOn/click").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
                return;
            if (isStartCamera)
                return;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Single<SDKManager>.m_Instance.CheckCameraPermission())
                {
                    StartCamera();
                    isStartCamera = true;
                    mCameraOff.SetActive(true);
                    mCameraOn.SetActive(false);
                }
                else
                {
                    Single<Global>.m_Instance.mGameMain.isJumpPause = true;
                    Single<SDKManager>.m_Instance.RequestCameraAndroid();
                    // On Android the permission is checked again 0.2 seconds later by
                    // TryToStartCamera; on the other branch no retry is scheduled, so the preview
                    // starts only on a later tap.
                    Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.2f, delegate
                    {
                        TryToStartCamera();
                    });
                }
            }
            else
            {
                if (Single<SDKManager>.m_Instance.CheckCameraPermission())
                {
                    StartCamera();
                    isStartCamera = true;
                    mCameraOff.SetActive(true);
                    mCameraOn.SetActive(false);
                }
                else
                {
                    Single<Global>.m_Instance.mGameMain.isJumpPause = true;
                    Single<SDKManager>.m_Instance.RequestCameraIOS();
                }
            }
        });
        // The off button starts hidden because the camera starts off; mCameraOn and mCameraOff are
        // always toggled as an opposite pair.
        mCameraOff = resource.ExtFindChild("ctrlCameraOff").gameObject;
        mCameraOff.SetActive(false);
        // Ignored unless the preview is running. EndCamera runs before isStartCamera is cleared
        // because it returns early when the flag is false.
        resource.ExtFindChild("ctrlCameraOff/click").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
                return;
            if (!isStartCamera)
                return;
            EndCamera();
            isStartCamera = false;
            mCameraOff.SetActive(false);
            mCameraOn.SetActive(true);
        });
        // The four raw-value labels appear only in debug builds, and Run and UpdateInfo write to
        // them only under the same IsDebug check.
        tx.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx1.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx2.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx3.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tips = resource.ExtFindChild("tips").GetComponent<Text>();
        tipsBtv = new clTimerBetweenValue(3f, 1f, 0f);
        // Tips are scaled by the factor VerticalScreenGetScaleRate returns for a 1080x1920
        // reference layout.
        float reScale = Extension.VerticalScreenGetScaleRate(1080f, 1920f);
        tips.transform.localScale = new Vector3(reScale, reScale, reScale);
        // The preview image stays hidden until StartCamera shows it.
        mCameraImage = resource.ExtFindChild("cameraImage").GetComponent<RawImage>();
        mCameraImage.gameObject.SetActive(false);
        isStartCamera = false;
    }

    /// <summary>
    /// Expects paras[0] to be a StageManager.ModeType. The screen registers itself as gr on the
    /// game main object so game code can reach the HUD.
    /// </summary>
    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        Single<Global>.m_Instance.mGameMain.gr = this;
        curMode = (StageManager.ModeType)paras[0];

        sl.value = Single<Global>.m_Instance.AudioRate;
        UpdateDes();
        ShowDistance();
        ShowSpeedBar();
        ShowSensitityBar();
        UpdateCherryNum();
        ShowCherryIcon(true);
        // Clearing the global flag lets the next StartHideTips begin the fade; until then the tips
        // stay fully opaque.
        Single<Global>.m_Instance.isShowTips = false;
        ShowTips(true);

        // Stage mode shows the level label and a progress readout starting at 0%. Other modes hide
        // both and hold the cherry animation on its first frame at speed 0 until PlayCherryAni
        // sets speed to 1.
        if (curMode == StageManager.ModeType.StageMode)
        {
            resource.ExtFindChild("curStage").gameObject.SetActive(true);
            resource.ExtFindChild("curStage").GetComponent<Text>().text = ("LV " + Single<StageManager>.m_Instance.CurStageIndex);
            rate.gameObject.SetActive(true);
            UpdateStageRate(0);
        }
        else
        {
            resource.ExtFindChild("curStage").gameObject.SetActive(false);
            rate.gameObject.SetActive(false);
            cherryAni.Play("CherryAddAni", 0, 0.0f);
            cherryAni.speed = 0.0f;
        }
    }

    /// <summary>
    /// Showing resets the colour to opaque black, undoing any partial fade left by Run.
    /// </summary>
    public void ShowTips(bool isShow)
    {
        tips.gameObject.SetActive(isShow);

        if (isShow)
            tips.color = new Color(0f, 0f, 0f, 1f);
    }

    /// <summary>
    /// Stopping the timer keeps Run from touching the tips. Only the camera image is hidden: the
    /// webcam keeps running and isStartCamera stays set, so ReliveReset can show it again.
    /// </summary>
    public void ForceHideTips()
    {
        tips.gameObject.SetActive(false);
        tipsBtv.mbIsStarted = false;
        rate.gameObject.SetActive(false);
        score.gameObject.SetActive(false);
        HideCameraWindow();
    }

    /// <summary>
    /// Restores only the widget for the current mode, progress in StageMode and score in
    /// EndlesMode; MarathonMode restores neither here.
    /// </summary>
    public void ReliveReset()
    {
        if(curMode == StageManager.ModeType.StageMode)
        {
            rate.gameObject.SetActive(true);
        }
        else if(curMode == StageManager.ModeType.EndlesMode)
        {
            score.gameObject.SetActive(true);
        }

        UnLock();
        ShowCameraWindow();
    }

    /// <summary>
    /// Repeats OnEnter's setup for the stored mode, but leaves the progress text, the rate label's
    /// visibility and the cherry animation untouched.
    /// </summary>
    public void Reset()
    {
        sl.value = Single<Global>.m_Instance.AudioRate;
        UpdateDes();
        ShowDistance();
        ShowSpeedBar();
        ShowSensitityBar();
        UpdateCherryNum();
        ShowCherryIcon(true);
        Single<Global>.m_Instance.isShowTips = false;
        ShowTips(true);

        if (curMode == StageManager.ModeType.StageMode)
        {
            resource.ExtFindChild("curStage").gameObject.SetActive(true);
            resource.ExtFindChild("curStage").GetComponent<Text>().text = ("LV " + Single<StageManager>.m_Instance.CurStageIndex);
        }
        else
        {
            resource.ExtFindChild("curStage").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: 45 displays as "45%". No clamping is applied.
    /// </summary>
    public void UpdateStageRate(int _rate)
    {
        rate.text = _rate.ToString() + "%";
    }

    /// <summary>
    /// The fade starts only once per showing, because the global isShowTips flag blocks further
    /// calls until OnEnter or Reset clears it.
    /// </summary>
    public void StartHideTips()
    {
        if (Single<Global>.m_Instance.isShowTips)
            return;

        tipsBtv.reset();
        tipsBtv.mbIsStarted = true;
        Single<Global>.m_Instance.isShowTips = true;
    }

    public void ShowSensitityBar()
    {
        // Every mode except MarathonMode shows the sensitivity slider; MarathonMode shows the
        // speed bar instead.
        sl.gameObject.SetActive(curMode != StageManager.ModeType.MarathonMode);
    }

    public void ShowDistance()
    {
        isHaveDistance = curMode != StageManager.ModeType.StageMode;
        score.gameObject.SetActive(isHaveDistance);
        if (isHaveDistance)
            UpdateDistance();
    }

    public void UpdateCherryNum()
    {
        cherryNum.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    /// <summary>
    /// Restarts the animation from its first frame and lets it play, undoing the speed 0 that
    /// OnEnter sets outside stage mode.
    /// </summary>
    public void PlayCherryAni()
    {
        cherryAni.Play("CherryAddAni", 0, 0.0f);
        cherryAni.speed = 1f;
    }

    public void UpdateDistance()
    {
        if (isHaveDistance)
            score.text = Single<StageManager>.m_Instance.GetScore().ToString();
    }

    public void ShowSpeedBar()
    {
        isHaveSpeedBar = (curMode == StageManager.ModeType.MarathonMode);
        // The slider's parent holds the bar and both captions, so the whole group is toggled
        // together.
        speed.transform.parent.gameObject.SetActive(isHaveSpeedBar);
        if (isHaveSpeedBar)
        {
            speedDes1.text = Single<LocalizationManager>.m_Instance.GetText(1020);
            speedDes2.text = Single<LocalizationManager>.m_Instance.GetText(1021);
            UpdateSpeedBar();
        }
    }

    public void UpdateSpeedBar()
    {
        // Run calls this every frame, and nothing is written outside MarathonMode.
        if (isHaveSpeedBar)
            speed.value = Single<StageManager>.m_Instance.GetSpeedBarRate();
    }

    public void UpdateDes()
    {
        resource.ExtFindChild("Slider/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1015);
    }

    public override void Run(float SecTime)
    {

        if (tipsBtv.mbIsStarted && !tipsBtv.mbIsFinished)
        {
            // fRun advances the timer and returns the alpha. The finished check comes after it, so
            // the frame that completes the fade also hides the tips.
            tips.color = new Color(0f, 0f, 0f, tipsBtv.fRun(SecTime));
            if (tipsBtv.mbIsFinished)
                ShowTips(false);
        }

        UpdateSpeedBar();

        if (Single<Global>.m_Instance.IsDebug)
        {
            tx.text = Single<Global>.m_Instance.mGameMain.voiceValue.ToString();
        }
    }

    public void ShowCherryIcon(bool isShow)
    {
        // Toggles the icon's parent, which holds both the icon and the count.
        cherryNum.transform.parent.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Does nothing outside debug builds; otherwise writes the three values to the v1, v2 and v3
    /// labels.
    /// </summary>
    public void UpdateInfo(float valueOfIdle, float valueOfMove, float valueOfMaxJump)
    {
        if (!Single<Global>.m_Instance.IsDebug)
            return;

        tx1.text = valueOfIdle.ToString();
        tx2.text = valueOfMove.ToString();
        tx3.text = valueOfMaxJump.ToString();
    }

    /// <summary>
    /// Re-checks permission after a request. On success it sets the same state as the on button;
    /// otherwise it queues a message through TipsManager.
    /// </summary>
    public void TryToStartCamera()
    {
        if (Single<SDKManager>.m_Instance.CheckCameraPermission())
        {
            StartCamera();
            isStartCamera = true;
            mCameraOff.SetActive(true);
            mCameraOn.SetActive(false);
        }
        else
        {
            Single<TipsManager>.m_Instance.Add("This feature requires access to the camera, please set the permissions and try again.", 1.2f, true,
                -60f, 60f, 1f, 0f, 0.8f);
        }
    }

    /// <summary>
    /// The first call builds a 500x500 WebCamTexture on the first front-facing device, falling back
    /// to device 0, then plays it. Later calls replay the existing texture and show the image at
    /// once.
    /// </summary>
    public void StartCamera()
    {
        if (isStartCamera)
            return;
        if (mWebCameraTexture == null)
        {
            mWebCameraTexture = new WebCamTexture(500, 500);
            int webIndex = 0;
            mWebCameraTexture.deviceName = WebCamTexture.devices[0].name;
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                if (WebCamTexture.devices[i].isFrontFacing)
                {
                    webIndex = i;
                    mWebCameraTexture.deviceName = WebCamTexture.devices[i].name;
                    isFrontCamera = true;
                    break;
                }
            }

            isFrontCamera = WebCamTexture.devices[webIndex].isFrontFacing;
            // Layout is applied 0.2 seconds later, when the texture's rotation and mirroring
            // values are read; the image appears a further 0.1 seconds after that.
            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.2f, delegate
            {
                var curRectTransform = mCameraImage.GetComponent<RectTransform>();
                var pos = curRectTransform.transform.localPosition;
                // Centring pivot and anchors makes the rotation below turn the image about its
                // middle.
                curRectTransform.pivot = new Vector2(0.5f, 0.5f);
                curRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                curRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                int size = 310;
                int bigSize = (int)(size * 1.3f);
                // Counter-rotates by the reported video angle, adding 180 when the feed is
                // vertically mirrored.
                int camAngle = -mWebCameraTexture.videoRotationAngle + (mWebCameraTexture.videoVerticallyMirrored ? 180 : 0);
                // Odd multiples of 90 swap the box. Example: angle 90, not mirrored, gives -90;
                // -90/90 = -1 and |-1| % 2 = 1, so the box is 403x310 (310 * 1.3 = 403).
                if (Mathf.Abs(camAngle / 90) % 2 == 1)
                {
                    curRectTransform.sizeDelta = new Vector2(bigSize, size);
                    pos.y -= bigSize / 2;
                }
                else
                {
                    curRectTransform.sizeDelta = new Vector2(size, bigSize);
                    pos.y -= bigSize / 2;
                }
                curRectTransform.transform.localPosition = pos;
                Vector3 rot = new Vector3(0, 0, camAngle);
                mCameraImage.transform.localEulerAngles = rot;


                Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.1f, delegate
                {
                    mCameraImage.gameObject.SetActive(true);
                });
            });
            // The texture is assigned and played at once; only layout and visibility wait for the
            // timer.
            mCameraImage.texture = mWebCameraTexture;
            mWebCameraTexture.Play();
        }
        else
        {
            mCameraImage.texture = mWebCameraTexture;
            mWebCameraTexture.Play();
            mCameraImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the webcam but keeps the texture object, so the next StartCamera replays it without
    /// choosing a device again.
    /// </summary>
    public void EndCamera()
    {
        if (!isStartCamera)
            return;

        if (mWebCameraTexture != null)
            mWebCameraTexture.Stop();

        mCameraImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the image only; the webcam and isStartCamera are left as they are.
    /// </summary>
    public void HideCameraWindow()
    {
        mCameraImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the image again only if the preview was started.
    /// </summary>
    public void ShowCameraWindow()
    {
        if (!isStartCamera)
            return;

        mCameraImage.gameObject.SetActive(true);
    }

}
