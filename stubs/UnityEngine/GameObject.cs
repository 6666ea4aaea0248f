// Stand-in for UnityEngine.GameObject: name, layer, tag, active state, components, Find by name or path, SendMessage; placeholder objects grow what is asked of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NoCopy] internal List<Component> m_Components = new List<Component>();
        [NoCopy] internal bool m_ActiveSelf = true;
        // A placeholder stands in for missing art: it grows children and components when asked.
        [NoCopy] internal bool m_Placeholder;
        // An asset (loaded by Resources) is outside the scene: its behaviours get no messages.
        [NoCopy] internal bool m_Asset;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        internal GameObject(string name, bool placeholder, bool asset, params Type[] components)
        {
            this.name = name;
            m_Placeholder = placeholder;
            m_Asset = asset;
            bool rect = placeholder || components.Contains(typeof(RectTransform));
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            EngineLoop.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        [NoCopy] int m_ActiveVersion = -1;
        [NoCopy] bool m_ActiveCached;

        public bool activeInHierarchy
        {
            get
            {
                if (m_ActiveVersion != EngineLoop.s_HierarchyVersion)
                {
                    Transform parent = transform.m_Parent;
                    m_ActiveCached = !m_Destroyed && m_ActiveSelf && (parent == null || parent.m_GameObject.activeInHierarchy);
                    m_ActiveVersion = EngineLoop.s_HierarchyVersion;
                }
                return m_ActiveCached;
            }
        }

        // Assets (and the children grown under them) are outside the scene.
        internal bool inScene
        {
            get { return !m_Asset; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in EngineLoop.AllObjects.ToList())
                {
                    if (go.transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (slash < 0)
                    {
                        return go;
                    }
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllObjects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply finds nothing here, unlike Unity, which throws for
            // it.
            return EngineLoop.AllObjects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponent(componentType, false);
        }

        internal Component AddComponent(Type componentType, bool fillFields)
        {
            if (componentType == typeof(RectTransform))
            {
                return MakeRectTransform();
            }
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (fillFields && c is MonoBehaviour)
            {
                Placeholders.FillFields(c);
            }
            EngineLoop.Refresh(c);
            return c;
        }

        RectTransform MakeRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform)
            {
                return (RectTransform)old;
            }
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            if (rt.m_Parent != null)
            {
                rt.m_Parent.m_Children[rt.m_Parent.m_Children.IndexOf(old)] = rt;
            }
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            // On a placeholder, a missing component is added and its fields are filled. Unity's
            // GetComponent never adds anything and just returns null.
            if (m_Placeholder && Placeholders.CanAdd(type))
            {
                return AddComponent(type, true);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform.m_Children.ToList())
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Messages go out even when the object is inactive. Unity sends no messages to
            // inactive objects.
            foreach (Component c in m_Components.ToList())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    received |= Messages.Send(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0
    }
}
