/*
 * Keeps one UIBase per panel prefab name. The prefab is loaded from Resources under "UGUI/",
 * instantiated under the Canvas/UI object and stretched to its anchors. Opening either runs the
 * panel's enter path or, when the enter animation is skipped, jumps straight to the running state
 * and its idle animation; closing marks the panel as exiting and locks it. Update, called every
 * tick after Init, finishes panels whose state has reached Destroy or DontDestroy and updates the
 * rest. Panels opened with virtualOpenUI are shown but get no updates and no pause or focus events
 * until they are opened for real or closed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;


public class UGUIManager : BaseManager<UGUIManager>
{
    /// <summary>
    /// Loaded prefabs by panel name; an entry here makes PreLoad skip the name and lets OpenUI
    /// reuse the prefab.
    /// </summary>
    Dictionary<string, GameObject> ResourceList;
    /// <summary>
    /// Live panel instances under the same names; every panel operation looks its name up here.
    /// </summary>
    public Dictionary<string, UIBase> InstanceList;
    public Stack<string> UIStack;
    /// <summary>
    /// Names of panels shown by virtualOpenUI; these get no Update, pause or focus calls.
    /// </summary>
    List<string> VirtualUI;
    public UGUIManager()
    {

    }

    public override bool Init(params object[] pParas)
    {
        ResourceList = new Dictionary<string, GameObject>();
        InstanceList = new Dictionary<string, UIBase>();
        VirtualUI = new List<string>();
        UIStack = new Stack<string>();
        // The collections are created before the base Init and the preloads, which fill them.
        base.Init(pParas);
        PreLoad<UGUI_Pause>("UGUI_Pause");
        PreLoad<UGUI_Bonus>("UGUI_Bonus");

        return true;
    }

    public void PreLoad<T>(string name) where T : UIBase, new()
    {
        /***********************************/
        /*            加载资源              */
        /***********************************/
        GameObject panel;
        // A name already in ResourceList returns at once, so preloading twice, or after OpenUI
        // loaded the name, creates no second instance.
        if (!ResourceList.ContainsKey(name))
        {
            panel = Resources.Load("UGUI/" + name) as GameObject;
            ResourceList.Add(name, panel);
        }
        else
        {
            return;
        }
        /*******************/
        /* 赋值公共的属性块 */
        /*******************/
        T ui = new T();
        // The copy is active while it is parented, sized and initialised, and is deactivated at
        // the end, so it waits hidden until OpenUI shows it.
        ui.resource = GameObject.Instantiate(panel);
        ui.resource.SetActive(true);


        ui.resource.SetParent(GameObject.Find("Canvas/UI"));
        // Zero offsets make the panel's rect match its anchors under Canvas/UI.
        ui.resource.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ui.resource.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);


        ui.name = name.getSubStringBeginWithChar('_');
        ui.animator = ui.resource.GetComponent<Animator>();
        ui.Init();
        // As the last sibling, the loading panel is drawn over the other panels under the same
        // parent.
        if (name.Equals("UGUI_Loading"))
        {
            ui.resource.transform.SetAsLastSibling();
        }
        ui.resource.SetActive(false);
        InstanceList.Add(name, ui);
    }

    public override void Update(float SecTime)
    {

        // Keys are copied first because destroyed panels are removed from InstanceList inside the
        // loop, which direct enumeration would not allow.
        List<string> insKeyList = new List<string>(InstanceList.Keys);
        bool isProcessGC = false;
        for (int i = 0; i < insKeyList.Count; i++)
        {
            // Only active panels are finished, so a hidden panel keeps its state until it is shown
            // again.
            if (!InstanceList[insKeyList[i]].resource.activeSelf)
            {
                continue;
            }
            if (InstanceList[insKeyList[i]].state == UIBase.UIState.Destroy)
            {
                // ExitFinishCb runs before the callback stored by CloseUI, and both run before
                // Destroy.
                if (InstanceList[insKeyList[i]].ExitFinishCb != null)
                {
                    InstanceList[insKeyList[i]].ExitFinishCb();
                }
                if (InstanceList[insKeyList[i]].callBack != null)
                {
                    InstanceList[insKeyList[i]].callBack();
                }
                InstanceList[insKeyList[i]].Destroy();
                InstanceList.Remove(insKeyList[i]);
                // Removing the prefab entry as well means the next OpenUI for this name loads the
                // prefab from Resources again.
                ResourceList[insKeyList[i]] = null;
                ResourceList.Remove(insKeyList[i]);

                isProcessGC = true;
            }
            else if (InstanceList[insKeyList[i]].state == UIBase.UIState.DontDestroy)
            {
                // The instance stays registered but hidden, with isExitAniFinish reset for its
                // next close; OpenUI can show it again.
                InstanceList[insKeyList[i]].resource.SetActive(false);
                InstanceList[insKeyList[i]].isExitAniFinish = false;
                if (InstanceList[insKeyList[i]].ExitFinishCb != null)
                {
                    InstanceList[insKeyList[i]].ExitFinishCb();
                }
                if (InstanceList[insKeyList[i]].callBack != null)
                {
                    InstanceList[insKeyList[i]].callBack();
                }
            }

        }
        if (isProcessGC)
        {
            // Unused assets are unloaded once per tick, after all destroyed panels are gone, not
            // once per panel.
            Resources.UnloadUnusedAssets();
        }
        // A fresh key list is taken because the first loop may have removed entries.
        List<string> keyList = new List<string>(InstanceList.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            // virtualOpenUI sets state None, so a virtual panel fails both the state check and the
            // VirtualUI check.
            if (InstanceList[keyList[i]].resource.activeSelf && InstanceList[keyList[i]].state != UIBase.UIState.None && !VirtualUI.Contains(keyList[i]))
            {
                InstanceList[keyList[i]].Update(SecTime);
            }
        }
    }

    /// <summary>
    /// Works only on a panel that already exists. It is shown and locked in its final Enter pose
    /// (normalized time 1), and OnEnter is not called.
    /// </summary>
    public void virtualOpenUI(string name, params object[] paras)
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].resource.SetActive(true);
            InstanceList[name].state = UIBase.UIState.None;
            InstanceList[name].virtualEnter(paras);
            InstanceList[name].Lock();
            Animator amt = InstanceList[name].resource.GetComponent<Animator>();
            if (amt != null)
            {
                amt.Play("Enter", 0, 1);
            }
            VirtualUI.Add(name);
        }
    }

    public void virtualCloseUI(string name)
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].resource.SetActive(false);
            // Releases the lock taken by virtualOpenUI and drops the name, so a later open is
            // treated as a real one.
            InstanceList[name].UnLock();
            if (VirtualUI.Contains(name))
            {
                VirtualUI.Remove(name);
            }
        }
    }

    #region UI 开关控制

    public T OpenUI<T>(string name, bool isJumpEnter = false, Action cb = null, float animationSpeed = 1, params object[] paras) where T : UIBase, new()
    {
        // For an existing panel that is already shown for real, the panel is returned untouched
        // and no callbacks run.
        if (InstanceList.ContainsKey(name))
        {
            if (InstanceList[name].resource.activeSelf && !VirtualUI.Contains(name))
            {
                return InstanceList[name] as T;
            }
            InstanceList[name].resource.SetActive(true);
            InstanceList[name].animationSpeed = animationSpeed;
            InstanceList[name].isNeedJumpEnterAniamtion = isJumpEnter;
            // Normal enter: OnEnter starts the panel's own enter path in state Enter, and cb is
            // kept in callBack instead of being called here.
            if (!isJumpEnter)
            {
                InstanceList[name].OnEnter(paras);
                InstanceList[name].state = UIBase.UIState.Enter;
                InstanceList[name].callBack = cb;
            }
            else
            {
                // Skipped enter: the panel goes straight to Run, unlocked, and EnterFinishCb and
                // then cb run before this method returns.
                InstanceList[name].virtualEnter(paras);
                InstanceList[name].state = UIBase.UIState.Run;
                InstanceList[name].UnLock();
                if (InstanceList[name].EnterFinishCb != null)
                {
                    InstanceList[name].EnterFinishCb();
                }
                if (cb != null)
                {
                    cb();
                }
                // When isAfterEnterUnlock is set, it causes a second UnLock; afterwards it is
                // always left true.
                if (InstanceList[name].isAfterEnterUnlock)
                {
                    InstanceList[name].UnLock();
                }
                InstanceList[name].isAfterEnterUnlock = true;
                Animator amt = InstanceList[name].resource.GetComponent<Animator>();
                if (amt != null)
                {
                    // Enter is played at normalized time 1 so the panel shows its finished enter
                    // pose this frame; one frame later the animator is rebound and Update is
                    // played from its start.
                    amt.Play("Enter", 0, 1);
                }
                CoroutineHelper.Instance.DelayRunByFrame(1, () =>
                {
                    Animator amt1 = InstanceList[name].resource.GetComponent<Animator>();
                    if (amt1 != null)
                    {
                        amt1.Rebind();
                        amt1.Play("Update", 0, 0);
                    }
                });
            }
            if (name.Equals("UGUI_Loading"))
            {
                InstanceList[name].resource.transform.SetAsLastSibling();
            }
            // Opening for real ends any virtual state, so the panel gets Update, pause and focus
            // calls again.
            if (VirtualUI.Contains(name))
            {
                VirtualUI.Remove(name);
            }
            return InstanceList[name] as T;
        }
        GameObject panel;
        // The prefab is reused from ResourceList when PreLoad or an earlier open already loaded
        // it.
        if (!ResourceList.ContainsKey(name))
        {
            panel = Resources.Load("UGUI/" + name) as GameObject;
            ResourceList.Add(name, panel);
        }
        else
        {
            panel = ResourceList[name];
        }
        T ui = new T();
        ui.resource = GameObject.Instantiate(panel);
        ui.resource.SetActive(true);


        ui.resource.SetParent(GameObject.Find("Canvas/UI"));
        ui.resource.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ui.resource.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);


        ui.name = name.getSubStringBeginWithChar('_');
        ui.animator = ui.resource.GetComponent<Animator>();
        ui.animationSpeed = animationSpeed;

        if (name.Equals("UGUI_Loading"))
        {
            ui.resource.transform.SetAsLastSibling();
        }
        // The panel is registered before Init and the enter calls, so GetUI by name already finds
        // it while they run.
        InstanceList.Add(name, ui);

        ui.Init();

        ui.isNeedJumpEnterAniamtion = isJumpEnter;
        if (!isJumpEnter)
        {
            ui.OnEnter(paras);
            ui.state = UIBase.UIState.Enter;
            ui.callBack = cb;
        }
        else
        {
            ui.virtualEnter(paras);
            ui.state = UIBase.UIState.Run;
            ui.UnLock();
            if (ui.EnterFinishCb != null)
            {
                ui.EnterFinishCb();
            }
            if (cb != null)
            {
                cb();
            }

            // 立马执行混合状态机的默认动画，再反弹给Updae()处理
            Animator amt = InstanceList[name].resource.GetComponent<Animator>();
            if (amt != null)
            {
                amt.Play("Enter", 0, 1);
            }
            CoroutineHelper.Instance.DelayRunByFrame(1, () =>
            {
                Animator amt1 = InstanceList[name].resource.GetComponent<Animator>();
                if (amt1 != null)
                {
                    amt.Rebind();
                    amt1.Play("Update", 0, 0);
                }
            });
        }
        if (VirtualUI.Contains(name))
        {
            VirtualUI.Remove(name);
        }
        return ui as T;
    }

    /// <summary>
    /// Same as OpenUI, except that an existing panel that is already active is entered again
    /// instead of being returned as is, and isAfterEnterUnlock is not used.
    /// </summary>
    public T OpenUIWithNoActiveLimit<T>(string name, bool isJumpEnter, Action cb, float animationSpeed, params object[] paras) where T : UIBase, new()
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].resource.SetActive(true);
            InstanceList[name].animationSpeed = animationSpeed;
            InstanceList[name].isNeedJumpEnterAniamtion = isJumpEnter;
            if (!isJumpEnter)
            {
                InstanceList[name].OnEnter(paras);
                InstanceList[name].state = UIBase.UIState.Enter;
                InstanceList[name].callBack = cb;
            }
            else
            {
                InstanceList[name].virtualEnter(paras);
                InstanceList[name].state = UIBase.UIState.Run;
                InstanceList[name].UnLock();
                if (InstanceList[name].EnterFinishCb != null)
                {
                    InstanceList[name].EnterFinishCb();
                }
                if (cb != null)
                {
                    cb();
                }
                Animator amt = InstanceList[name].resource.GetComponent<Animator>();
                if (amt != null)
                {
                    amt.Play("Enter", 0, 1);
                }
                CoroutineHelper.Instance.DelayRunByFrame(1, () =>
                {
                    Animator amt1 = InstanceList[name].resource.GetComponent<Animator>();
                    if (amt1 != null)
                    {
                        amt1.Rebind();
                        amt1.Play("Update", 0, 0);
                    }
                });
            }
            if (name.Equals("UGUI_Loading"))
            {
                InstanceList[name].resource.transform.SetAsLastSibling();
            }
            if (VirtualUI.Contains(name))
            {
                VirtualUI.Remove(name);
            }
            return InstanceList[name] as T;
        }
        GameObject panel;
        if (!ResourceList.ContainsKey(name))
        {
            panel = Resources.Load("UGUI/" + name) as GameObject;
            ResourceList.Add(name, panel);
        }
        else
        {
            panel = ResourceList[name];
        }
        T ui = new T();
        ui.resource = GameObject.Instantiate(panel);
        ui.resource.SetActive(true);


        ui.resource.SetParent(GameObject.Find("Canvas/UI"));
        ui.resource.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ui.resource.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);


        ui.name = name.getSubStringBeginWithChar('_');
        ui.animator = ui.resource.GetComponent<Animator>();
        ui.animationSpeed = animationSpeed;

        if (name.Equals("UGUI_Loading"))
        {
            ui.resource.transform.SetAsLastSibling();
        }
        InstanceList.Add(name, ui);

        ui.Init();

        ui.isNeedJumpEnterAniamtion = isJumpEnter;
        if (!isJumpEnter)
        {
            ui.OnEnter(paras);
            ui.state = UIBase.UIState.Enter;
            ui.callBack = cb;
        }
        else
        {
            ui.virtualEnter(paras);
            ui.state = UIBase.UIState.Run;
            ui.UnLock();
            if (ui.EnterFinishCb != null)
            {
                ui.EnterFinishCb();
            }
            if (cb != null)
            {
                cb();
            }

            // 立马执行混合状态机的默认动画，再反弹给Updae()处理
            Animator amt = InstanceList[name].resource.GetComponent<Animator>();
            if (amt != null)
            {
                amt.Play("Enter", 0, 1);
            }
            CoroutineHelper.Instance.DelayRunByFrame(1, () =>
            {
                Animator amt1 = InstanceList[name].resource.GetComponent<Animator>();
                if (amt1 != null)
                {
                    amt.Rebind();
                    amt1.Play("Update", 0, 0);
                }
            });
        }
        if (VirtualUI.Contains(name))
        {
            VirtualUI.Remove(name);
        }
        return ui as T;
    }

    public void CloseUI(string name, bool isJumpAnimation = false, bool isDestroy = false, Action callback = null, float animationSpeed = 1, params object[] paras)
    {
        // A panel already in Exit is ignored, so a second close cannot replace the first close's
        // callback or flags.
        if (InstanceList.ContainsKey(name) && InstanceList[name].state != UIBase.UIState.Exit)
        {
            InstanceList[name].isExitAniFinish = false;
            InstanceList[name].callBack = callback;
            // isNeedDestroy and isNeedJumpExitAnimation are only stored here; Update acts once the
            // panel's state becomes Destroy or DontDestroy, and then calls callback.
            InstanceList[name].isNeedDestroy = isDestroy;
            InstanceList[name].isNeedJumpExitAnimation = isJumpAnimation;
            InstanceList[name].state = UIBase.UIState.Exit;
            InstanceList[name].animationSpeed = animationSpeed;
            InstanceList[name].OnExit(paras);
            InstanceList[name].Lock();
        }
    }

    /// <summary>
    /// Unknown names throw KeyNotFoundException, unlike the lookups below, which check first. As
    /// the first sibling, the panel is drawn beneath the others under the same parent.
    /// </summary>
    public void PushDown(string name)
    {
        // 舞台层级 
        InstanceList[name].resource.transform.SetAsFirstSibling();

    }
    public void PushUp(string name)
    {
        // 舞台层级 
        InstanceList[name].resource.transform.SetAsLastSibling();
    }

    public void OpenWait()
    {

    }

    public void CloseWait()
    {

    }


    public void Clear()
    {

    }

    #endregion

    #region 提供API操作UI

    public T GetUI<T>(string name) where T : UIBase
    {
        // Returns null for an unknown name or when the panel is not a T.
        if (InstanceList.ContainsKey(name))
        {
            return InstanceList[name] as T;
        }
        return null;
    }
    public void LockUI(string name)
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].Lock();
        }
    }

    public void UnLockUI(string name)
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].UnLock();
        }
    }
    #endregion

    #region 生命周期

    public void OnApplicationPause(bool isPause)
    {
        // Pause goes only to panels that are active and not virtual, the same set Update serves
        // apart from its state check.
        foreach (KeyValuePair<string, UIBase> item in InstanceList)
        {
            if (item.Value.resource.activeSelf && !VirtualUI.Contains(item.Key))
            {
                item.Value.OnApplicationPause(isPause);
            }
        }
    }

    public void OnApplicationFocus(bool isFocus)
    {
        foreach (KeyValuePair<string, UIBase> item in InstanceList)
        {
            if (item.Value.resource.activeSelf && !VirtualUI.Contains(item.Key))
            {
                item.Value.OnApplicationFocus(isFocus);
            }
        }
    }
    #endregion
}
