// Stand-in for Unity's Instantiate copy: duplicates a hierarchy and its components field by field, remapping references inside the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        internal static GameObject GameObjectOf(Object obj)
        {
            if (obj is GameObject)
            {
                return (GameObject)obj;
            }
            if (obj is Component)
            {
                return ((Component)obj).gameObject;
            }
            return null;
        }

        internal static Object Copy(Object original, Transform parent, bool worldSpace)
        {
            GameObject source = GameObjectOf(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object plain = (Object)NewInstance(original.GetType());
                CopyFields(original, plain, map);
                plain.name = original.name + "(Clone)";
                return plain;
            }
            GameObject root = CreateCopies(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.transform.SetParent(parent, false);
            if (worldSpace)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            root.m_ActiveSelf = source.m_ActiveSelf;
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        // Builds the copied objects and empty components; the root stays inactive until the copy is complete.
        static GameObject CreateCopies(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.m_Placeholder, false);
            copy.m_ActiveSelf = false;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Component cc;
                if (c is Transform)
                {
                    cc = c is RectTransform ? copy.AddComponent(typeof(RectTransform)) : copy.transform;
                }
                else
                {
                    cc = (Component)NewInstance(c.GetType());
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CreateCopies(child.m_GameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
                childCopy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
            }
            return copy;
        }

        static object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Unity's Instantiate copies only serialized fields (public or [SerializeField]). This
        /// copies every instance field down the type chain, private ones included, and skips only
        /// [NoCopy] and delegate fields.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NoCopyAttribute>() != null || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Delegate)
                    {
                        continue;
                    }
                    object copied;
                    if (TryCopyValue(value, map, out copied))
                    {
                        f.SetValue(to, copied);
                    }
                }
            }
        }

        // The copy of one field value; false keeps the new instance's own value (as Unity does for what it does not serialize).
        static bool TryCopyValue(object value, Dictionary<object, object> map, out object copied)
        {
            copied = value;
            if (value == null || value is string || value is Type || value.GetType().IsValueType)
            {
                return true;
            }
            object known;
            if (map.TryGetValue(value, out known))
            {
                copied = known;
                return true;
            }
            if (value is Object)
            {
                return true;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = array;
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    array.SetValue(TryCopyValue(source.GetValue(i), map, out item) ? item : null, i);
                }
                copied = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                if (!typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    foreach (object element in (IList)value)
                    {
                        object item;
                        list.Add(TryCopyValue(element, map, out item) ? item : null);
                    }
                }
                copied = list;
                return true;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("System"))
            {
                return false;
            }
            // The map makes two fields that share one such object share one clone. Unity's
            // serializer copies these objects inline, so each field would get its own copy.
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)) || type.Assembly == typeof(Object).Assembly)
            {
                object clone = NewInstance(type);
                map[value] = clone;
                CopyFields(value, clone, map);
                copied = clone;
                return true;
            }
            // A field of a class type that is neither [Serializable] nor from the System
            // namespaces keeps pointing at the original's instance here. Unity does not serialize
            // such a field, so its clone would get the field's default instead.
            return true;
        }
    }
}
