// Stand-in for Unity's player loop, driven by the host: lifecycle messages, fixed steps with Rigidbody2D motion, Update, Invoke, coroutines, LateUpdate, deferred Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static float s_FixedAccumulator;

        // Every live object of the scene (not the assets loaded by Resources).
        public static IEnumerable<GameObject> AllObjects
        {
            get { return s_Objects.Where(go => !go.m_Destroyed && go.inScene).ToList(); }
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToList())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            s_FixedAccumulator = 0f;
            Time.Reset();
            Random.Reset();
            Input.ClearAll();
            Microphone.Clear();
            Camera.ClearCache();
            Resources.ClearCache();
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60f);
            for (int i = 0; i < frames; i++)
            {
                Frame(1f / 60f);
            }
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            foreach (Behaviour b in Behaviours())
            {
                if (!b.m_Started && b.live)
                {
                    b.m_Started = true;
                    SendIfMono(b, "Start");
                }
            }
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.m_InFixedStep = true;
                SendToStarted("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.m_InFixedStep = false;
            }
            SendToStarted("Update");
            foreach (Behaviour b in Behaviours())
            {
                if (b.live && b is IEngineTick)
                {
                    ((IEngineTick)b).Tick();
                }
            }
            foreach (MonoBehaviour mb in Behaviours().OfType<MonoBehaviour>())
            {
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                mb.RunInvokes();
                RunCoroutines(mb, false);
            }
            SendToStarted("LateUpdate");
            foreach (MonoBehaviour mb in Behaviours().OfType<MonoBehaviour>())
            {
                if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                {
                    RunCoroutines(mb, true);
                }
            }
            foreach (KeyValuePair<Object, float> pair in s_DestroyQueue.ToList())
            {
                if (pair.Value <= Time.time)
                {
                    s_DestroyQueue.Remove(pair);
                    if (pair.Key)
                    {
                        DestroyNow(pair.Key);
                    }
                }
            }
        }

        public static void SetFocus(bool focus)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.live)
                {
                    SendIfMono(b, "OnApplicationFocus", focus);
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.live)
                {
                    SendIfMono(b, "OnApplicationPause", !focus);
                }
            }
        }

        /// <summary>
        /// This sends only OnApplicationQuit and saves prefs. When Unity quits, it also tears down
        /// the scene, calling OnDisable and OnDestroy. Here those calls come only through Reset or
        /// Destroy.
        /// </summary>
        public static void Quit()
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.live)
                {
                    SendIfMono(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.activeInHierarchy || go.m_Asset)
                {
                    continue;
                }
                List<Component> components = go.m_Components;
                for (int k = 0; k < components.Count; k++)
                {
                    Behaviour b = components[k] as Behaviour;
                    if (b != null)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        static void SendToStarted(string message)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.m_Started && b.live)
                {
                    SendIfMono(b, message);
                }
            }
        }

        static void SendIfMono(Behaviour b, string message, object arg = null)
        {
            if (b is MonoBehaviour)
            {
                Messages.Send(b, message, arg);
            }
        }

        static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
        {
            foreach (Coroutine co in mb.m_Coroutines.ToList())
            {
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
                {
                    return;
                }
                if (co.Ready(endOfFrame))
                {
                    co.Step();
                }
            }
        }

        // Brings the lifecycle of every behaviour on the object and its children up to date (Awake, OnEnable, OnDisable).
        // Bumped whenever activity or parenting may change, so cached activeInHierarchy values expire.
        internal static int s_HierarchyVersion;

        internal static void Refresh(GameObject go)
        {
            s_HierarchyVersion++;
            foreach (Component c in go.m_Components.ToList())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform.m_Children.ToList())
            {
                Refresh(child.m_GameObject);
            }
        }

        internal static void Refresh(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_Destroyed)
            {
                return;
            }
            GameObject go = b.m_GameObject;
            bool active = go.activeInHierarchy && go.inScene;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                SendIfMono(b, "Awake");
            }
            if (b.live && !b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = true;
                SendIfMono(b, "OnEnable");
            }
            else if (!b.live && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                SendIfMono(b, "OnDisable");
            }
            if (!go.activeInHierarchy && b is MonoBehaviour)
            {
                MonoBehaviour mb = (MonoBehaviour)b;
                mb.StopAllCoroutines();
                mb.m_Invokes.Clear();
            }
        }

        internal static void QueueDestroy(Object obj, float due)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                DestroyTree(go);
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            s_HierarchyVersion++;
            foreach (Component c in go.m_Components.ToList())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToList())
            {
                DestroyTree(child.m_GameObject);
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.m_Destroyed)
            {
                if (b.m_OnEnableCalled)
                {
                    b.m_OnEnableCalled = false;
                    SendIfMono(b, "OnDisable");
                }
                if (b.m_Awoken)
                {
                    SendIfMono(b, "OnDestroy");
                }
                if (b is MonoBehaviour)
                {
                    ((MonoBehaviour)b).StopAllCoroutines();
                    ((MonoBehaviour)b).m_Invokes.Clear();
                }
            }
            c.m_Destroyed = true;
        }
    }

    // Stand-in components that change with game time (Animator, AudioSource) get a tick each frame.
    internal interface IEngineTick
    {
        void Tick();
    }
}
