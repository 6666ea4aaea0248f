// Stand-in for UnityEngine.Object: name, destroyed-is-null semantics, Destroy, Instantiate (copies a hierarchy), DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId = 1;

        [NoCopy] internal bool m_Destroyed;
        [NoCopy] int m_InstanceId = s_NextId++;
        [NoCopy] string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return m_Name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Unity delays destruction to the end of the frame (or t seconds later).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                EngineLoop.QueueDestroy(obj, Time.time + t);
            }
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true, while this stub destroys whatever it is given.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj)
            {
                EngineLoop.DestroyNow(obj);
            }
        }

        /// <summary>
        /// The body is empty in this stub, so nothing marks the target. In Unity the target
        /// survives later scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, true);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return ObjectCopier.Copy(original, parent, instantiateInWorldSpace);
        }
    }

    // Marks stand-in bookkeeping fields that Instantiate must not copy.
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute
    {
    }
}
