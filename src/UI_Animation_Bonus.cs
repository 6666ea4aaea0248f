using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class UI_Animation_Bonus : MonoBehaviour
{
    //outside
    public GameObject bonusOut;
    public GameObject bonusIn;
    public CurveMono curve;
    public float rotateSpeed = 360f;
    public GameObject startBtn;
    public GameObject claimBtn;
    public GameObject bonusBtn;
    public CanvasGroup startAlpha;
    public CanvasGroup claimAlpha;
    public CanvasGroup bonusAlpha;
    public CanvasGroup outLineAlpha;
    public CanvasGroup outMaskAlpha;
    public GameObject inFlag;
    public GameObject outFlag;
    public Text numDes;

    //root
    public Transform outAnimation;
    public Transform outAnimationShow;
    public Transform outAnimationHide;
    public Transform inAnimation;
    public Transform inAnimationShow;
    public Transform inAnimationHide;

    //lerp
    clTimerBetweenValue inLerp;
    clTimerBetweenValue outLerp;
    Action<int> inCallBack;
    Action<int> outCallBack;
    clTimerBetweenValue firstBtnLerp;
    clTimerBetweenValue secondBtnLerp;
    clTimerBetweenValue secondHideLerp;
    clTimerBetweenValue thirdBtnShowLerp;
    clTimerBetweenValue maskHideLerp;

    private int rotateAngle;
    private int rotateIndex;
    private int[] inAward = new int[] { 20, 30, 20, 50, 30, 20, 30, 40 };
    private int[] inAwardRates = new int[] { 16, 11, 16, 5, 11, 18, 13, 10 };
    private int[] outAward = new int[]{2, 4, 2, 5, 2, 3, 2, 10};
    private int[] outAwardRates = new int[]{10,15,10,10,10,30,10,5};
    List<int> inAwarList;
    List<int> outAwardList;
    int inAwardNum;
    int outAwardNum;

    void Awake()
    {
        inAwarList = new List<int>();
        outAwardList = new List<int>();
        for (int i = 0; i < inAwardRates.Length; i++)
        {
            inAwarList.Add(inAwardRates[i]);
        }

        for (int i = 0; i < outAwardRates.Length; i++)
        {
            outAwardList.Add(outAwardRates[i]);
        }

        inLerp = new clTimerBetweenValue(0.5f, 0, 1, false);
        outLerp = new clTimerBetweenValue(0.5f, 0, 1, false);
        firstBtnLerp = new clTimerBetweenValue(0.5f, 1, 0, false);
        secondBtnLerp = new clTimerBetweenValue(0.5f, 0, 1, false);
        secondHideLerp = new clTimerBetweenValue(0.5f, 1, 0, false);
        thirdBtnShowLerp = new clTimerBetweenValue(0.5f, 0, 1, false);
        maskHideLerp = new clTimerBetweenValue(0.4f, 1, 0, false);
    }

    void ShowFlag(bool isIn)
    {
        if (isIn)
        {
            inFlag.SetActive(true);
            outFlag.SetActive(false);
        }
        else
        {
            inFlag.SetActive(false);
            outFlag.SetActive(true);
        }
    }

    public void ChangeRoot()
    {
        outAnimation.parent = outAnimationHide;
        inAnimation.parent = inAnimationHide;
    }

    public void BackRoot()
    {
        outAnimation.parent = outAnimationShow;
        outAnimation.gameObject.transform.localEulerAngles = Vector3.zero;
        inAnimation.parent = inAnimationShow;
        inAnimation.gameObject.transform.localEulerAngles = Vector3.zero;
    }

    public void Reset()
    {
        inLerp.reset();
        outLerp.reset();
        bonusOut.SetLocalRotateZ(0);
        bonusIn.SetLocalRotateZ(0);
        startBtn.SetActive(true);
        claimBtn.SetActive(false);
        bonusBtn.SetActive(false);
        startAlpha.alpha = 1;
        claimAlpha.alpha = 0;
        bonusAlpha.alpha = 0;
        firstBtnLerp.reset();
        secondBtnLerp.reset();
        secondHideLerp.reset();
        thirdBtnShowLerp.reset();
        maskHideLerp.reset();
        outMaskAlpha.alpha = 1;
        outLineAlpha.alpha = 0;

        BackRoot();
        ShowFlag(true);
    }

    public void OnClickStart(Action<int> cb = null)
    {
        ChangeRoot();
        inCallBack = cb;
        firstBtnLerp.mbIsStarted = true;
    }

    public void OnClickBonus(Action<int> cb = null)
    {
        outCallBack = cb;
        secondHideLerp.mbIsStarted = true;
    }

    void BeginInCircleBonus()
    {
        rotateIndex = 0;
        rotateAngle = 0;
        int index = inAwarList.RandomMultiItem();
        if (Single<Global>.m_Instance.mPlayerData.mIsFirstBonus)
        {
            Single<Global>.m_Instance.mPlayerData.mIsFirstBonus = false;
            index = 3;
        }
        Debug.Log("in circle Index:" + index);
        int circle = UnityEngine.Random.Range(2, 4);
        float endAngle = index * 45 + circle * 360;
        inLerp.resetFloat(0, endAngle);
        inLerp.resetTime(endAngle / rotateSpeed);
        inLerp.mbIsStarted = true;
        inAwardNum = inAward[index];
        UpdateAwardNum(inAwardNum);
    }

    void BeginOutCircleBonus()
    {
        rotateIndex = 0;
        rotateAngle = 0;
        int index = outAwardList.RandomMultiItem();
        if (Single<Global>.m_Instance.mPlayerData.mIsFirstBonusAward)
        {
            index = 3;
            Single<Global>.m_Instance.mPlayerData.mIsFirstBonusAward = false;
        }
        Debug.Log("out circle Index:" + index);
        int circle = UnityEngine.Random.Range(2, 4);
        float endAngle = index * 45 + circle * 360;
        outLerp.resetFloat(0, endAngle);
        outLerp.resetTime(endAngle / rotateSpeed);
        outLerp.mbIsStarted = true;
        outAwardNum = outAward[index];
        UpdateAwardNum(outAwardNum*inAwardNum);
    }

    public void UpdateAwardNum(int num)
    {
        numDes.text = num.ToString();
    }

    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.S))
        {
            Reset();
            OnClickStart(delegate(int award)
            {
                Debug.Log("in finish and Get Award:" + award);
            });
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            OnClickBonus(delegate(int award)
            {
                Debug.Log("out finish and Get Award paras:" + award);
            });
        }
#endif

        if (inLerp.mbIsStarted)
        {
            inLerp.fRun(Time.deltaTime);
            float value = inLerp.fGetValueByRate(curve.GetCurveValue(inLerp.getRate()));
            rotateAngle = (int)value;
            int index = rotateAngle / 45;
            if (index > rotateIndex)
            {
                rotateIndex = index;
                Single<AudioManager>.m_Instance.AddSound("bonus2");
            }
            bonusIn.SetLocalRotateZ(value);
            if (inLerp.isFinished())
            {
                inLerp.mbIsStarted = false;
                secondBtnLerp.mbIsStarted = true;
                claimBtn.SetActive(true);
                bonusBtn.SetActive(true);
            }
        }

        if (outLerp.mbIsStarted)
        {
            outLerp.fRun(Time.deltaTime * 0.75f);
            float value = outLerp.fGetValueByRate(curve.GetCurveValue(outLerp.getRate()));
            rotateAngle = (int)value;
            int index = rotateAngle / 45;
            if (index > rotateIndex)
            {
                rotateIndex = index;
                Single<AudioManager>.m_Instance.AddSound("bonus2");
            }
            bonusOut.SetLocalRotateZ(value);
            if (outLerp.isFinished())
            {
                outLerp.mbIsStarted = false;
                thirdBtnShowLerp.mbIsStarted = true;
                claimBtn.SetActive(true);
            }
        }

        if (firstBtnLerp.mbIsStarted)
        {
            startAlpha.alpha = firstBtnLerp.fRun(Time.deltaTime);
            if (firstBtnLerp.isFinished())
            {
                firstBtnLerp.mbIsStarted = false;
                startBtn.SetActive(false);
                BeginInCircleBonus();
            }
        }

        if (secondBtnLerp.mbIsStarted)
        {
            float value = secondBtnLerp.fRun(Time.deltaTime);
            claimAlpha.alpha = value;
            bonusAlpha.alpha = value;
            if (secondBtnLerp.isFinished())
            {
                secondBtnLerp.mbIsStarted = false;
                if (inCallBack != null)
                {
                    inCallBack(inAwardNum);
                }
            }
        }

        if (secondHideLerp.mbIsStarted)
        {
            float value = secondHideLerp.fRun(Time.deltaTime);
            claimAlpha.alpha = value;
            bonusAlpha.alpha = value;
            if (secondHideLerp.isFinished())
            {
                secondHideLerp.mbIsStarted = false;
                claimBtn.SetActive(false);
                bonusBtn.SetActive(false);
                maskHideLerp.mbIsStarted = true;
                ShowFlag(false);
            }
        }

        if (thirdBtnShowLerp.mbIsStarted)
        {
            claimAlpha.alpha = thirdBtnShowLerp.fRun(Time.deltaTime);
            if (thirdBtnShowLerp.isFinished())
            {
                thirdBtnShowLerp.mbIsStarted = false;
                if (outCallBack != null)
                {
                    outCallBack(outAwardNum);
                }
            }
        }

        if (maskHideLerp.mbIsStarted)
        {
            float value = 1 - maskHideLerp.fRun(Time.deltaTime);
            outMaskAlpha.alpha = Mathf.Lerp(0.709f, 0, value);
            outLineAlpha.alpha = value;
            if (maskHideLerp.isFinished())
            {
                maskHideLerp.mbIsStarted = false;
                BeginOutCircleBonus();
            }
        }
    }
}
