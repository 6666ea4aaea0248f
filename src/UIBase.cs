/*
 * Runs one UI panel's lifecycle as a state machine that something outside advances by calling
 * Update with elapsed seconds. OnEnter plays the "Enter" clip and locks the panel. While the state
 * is Enter, Update polls the animator until the clip ends, then switches to Run, fires
 * EnterFinishCb and then callBack, unlocks, and plays "Update". While the state is Exit, it waits
 * for the exit clip (or skips it) and then parks in Destroy or DontDestroy. Each Update also
 * counts down an optional timed unlock.
 */
using UnityEngine;
using System;

public class UIBase
{
    /// <summary>
    /// Update acts only on Enter, Run and Exit; None, Destroy and DontDestroy fall through the
    /// switch untouched.
    /// </summary>
    public enum UIState
    {
        None,
        Enter,
        Run,
        Exit,
        Destroy,
        DontDestroy,
    }

    public GameObject resource;
    public Animator animator;
    public bool isNeedJumpEnterAniamtion;
    /// <summary>
    /// When true, OnExit plays no clip and Update leaves Exit on its next call without waiting.
    /// </summary>
    public bool isNeedJumpExitAnimation;
    /// <summary>
    /// Picks which end state Update moves to once exit is done: Destroy if true, DontDestroy if
    /// false.
    /// </summary>
    public bool isNeedDestroy;
    public bool isExitAniFinish;
    public UIState state;
    public Action callBack;
    public bool isLock;
    public float animationSpeed;
    public string name;
    public string gameanalyticsName;
    public Action EnterFinishCb;
    public Action ExitFinishCb;

    private int AllLockCount;
    private int CurLockCount;
    private float LockTime;
    private bool AutoUnlockFlag;
    protected Action autoUnlockCallBack;
    /// <summary>
    /// A one-shot switch: OnEnterAnimation reads it and then sets it back to true, so
    /// SetEnterUnlock(false) affects only the next completed enter.
    /// </summary>
    public bool isAfterEnterUnlock = true;
    protected bool AfterEnterIsUnlock = true;

    public UIBase()
    {
        AllLockCount = 3;
        CurLockCount = 0;
    }

    public virtual void Init()
    {
    }

    /// <summary>
    /// Arms a countdown that AutoUnlockUpdate runs on each Update. For example, AutoUnlock(1.5)
    /// with Update(0.5) calls unlocks on the third call.
    /// </summary>
    public void AutoUnlock(float time)
    {
        AutoUnlockFlag = true;
        LockTime = time;
    }

    public void CancelAutoUnlock()
    {
        AutoUnlockFlag = false;
    }

    private void AutoUnlockUpdate(float SecTime)
    {
        if (AutoUnlockFlag)
        {
            LockTime -= SecTime;
            if (LockTime <= 0)
            {
                UnLock();
                AutoUnlockFlag = false;
                // The callback fires once and is then cleared, so a later AutoUnlock needs it
                // assigned again.
                if (autoUnlockCallBack != null)
                {
                    autoUnlockCallBack();
                    autoUnlockCallBack = null;
                }
            }
        }
    }

    public virtual void OnEnter(params object[] paras)
    {
        state = UIState.Enter;
        // resource must already be set. Rebind returns the animator to its default pose, so a
        // reopened panel restarts "Enter" from frame 0 at animationSpeed.
        animator = resource.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Rebind();
            animator.speed = animationSpeed;
            animator.Play("Enter", 0, 0);
        }
        Lock();
    }

    public virtual void OnExit(params object[] paras)
    {
        if (!isNeedJumpExitAnimation)
        {
            Animator exitAnimator = resource.GetComponent<Animator>();
            if (exitAnimator != null)
            {
                resource.GetComponent<Animator>().Rebind();
                exitAnimator.speed = animationSpeed;
                resource.GetComponent<Animator>().Play("Exit", 0, 0);
            }
        }
        Lock();
    }

    public virtual void virtualEnter(params object[] paras)
    {
    }

    public virtual void Destroy()
    {
        if (resource != null)
        {
            UnityEngine.Object.DestroyImmediate(resource);
            resource = null;
        }
    }

    public bool CheckIsLock()
    {
        return isLock;
    }

    public void Lock()
    {
        isLock = true;
        CurLockCount = 0;
    }

    public void UnLock()
    {
        isLock = false;
        CurLockCount = 0;
    }

    public void Close(bool isJumpAnimation = false, bool isDestroy = false, Action callback = null, float animationSpeed = 1, params object[] paras)
    {
        Single<UGUIManager>.m_Instance.CloseUI("UGUI_" + name, isJumpAnimation, isDestroy, callback, animationSpeed, paras);
    }

    public void OpenBtnSound()
    {
        Single<AudioManager>.m_Instance.AddSound("btn");
    }

    public void OpenInvalidSound()
    {
        Single<AudioManager>.m_Instance.AddSound("invalid");
    }

    public void gameAnalyticsButton(string ButtonName)
    {
        Single<SDKManager>.m_Instance.gameAnalyticsButton(gameanalyticsName, ButtonName);
    }

    public virtual void Update(float SecTime)
    {
        // Run and Exit are reached only when other code sets state; OnEnter sets only Enter.
        switch (state)
        {
            case UIState.Enter:
                OnEnterAnimation(SecTime);
                break;
            case UIState.Run:
                Run(SecTime);
                break;
            case UIState.Exit:
                if (isNeedJumpExitAnimation)
                {
                    if (isNeedDestroy)
                    {
                        state = UIState.Destroy;
                    }
                    else
                    {
                        state = UIState.DontDestroy;
                    }
                }
                else if (isExitAniFinish)
                {
                    if (isNeedDestroy)
                    {
                        state = UIState.Destroy;
                    }
                    else
                    {
                        state = UIState.DontDestroy;
                    }
                }
                else
                {
                    OnExitAnition(SecTime);
                }
                break;
        }
        AutoUnlockUpdate(SecTime);
    }

    public virtual void OnEnterAnimation(float SecTime)
    {
        Animator enterAnimator = resource.GetComponent<Animator>();
        // A normalizedTime of 1 or more means the clip has played through once. With no Animator,
        // the enter counts as finished on the first tick.
        if (enterAnimator == null || resource.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            state = UIState.Run;
            if (EnterFinishCb != null)
            {
                EnterFinishCb();
            }
            if (callBack != null)
            {
                callBack();
            }
            // Unlocking comes after both callbacks, so they still run while isLock is true.
            if (isAfterEnterUnlock)
            {
                UnLock();
            }
            isAfterEnterUnlock = true;
            if (enterAnimator != null)
            {
                enterAnimator.Rebind();
                enterAnimator.Play("Update", 0, 0);
            }
        }
    }

    /// <summary>
    /// The base panel spends one tick in Run and then drops to None. A subclass that needs work
    /// every frame overrides this.
    /// </summary>
    public virtual void Run(float SecTime)
    {
        state = UIState.None;
    }

    public virtual void OnExitAnition(float SecTime)
    {
        Animator exitAnimator = resource.GetComponent<Animator>();
        // As with enter, a missing Animator finishes the exit at once. Setting isExitAniFinish
        // lets the next Update pick the end state.
        if (exitAnimator == null || resource.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            isExitAniFinish = true;
            UnLock();
            if (ExitFinishCb != null)
            {
                ExitFinishCb();
            }
        }
    }

    public void SetEnterUnlock(bool isUnlock)
    {
        isAfterEnterUnlock = isUnlock;
    }

    public virtual void OnApplicationPause(bool isPause)
    {
    }

    public virtual void OnApplicationFocus(bool isFocus)
    {
    }
}
