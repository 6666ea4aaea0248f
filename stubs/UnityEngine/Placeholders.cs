// Stand-in for missing art: placeholder GameObjects grow the children and components the code asks of them.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity leaves an unassigned serialized GameObject or Component reference null, and code that
    /// uses it fails. These helpers give such references placeholder objects instead.
    /// </summary>
    internal static class Placeholders
    {
        static int s_FillDepth;

        internal static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true, true);
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type != typeof(Transform);
        }

        internal static Transform CreateChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name, true, parent.m_GameObject.m_Asset);
            child.transform.SetParent(parent, false);
            return child.transform;
        }

        // Fills the null GameObject/Component fields of a behaviour with placeholder children named after the field.
        internal static void FillFields(Component c)
        {
            if (s_FillDepth >= 3)
            {
                return;
            }
            s_FillDepth++;
            try
            {
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        {
                            continue;
                        }
                        if (f.GetValue(c) != null)
                        {
                            continue;
                        }
                        if (f.FieldType == typeof(GameObject))
                        {
                            f.SetValue(c, c.transform.Find(f.Name).gameObject);
                        }
                        else if (typeof(Component).IsAssignableFrom(f.FieldType))
                        {
                            f.SetValue(c, c.transform.Find(f.Name).gameObject.GetComponent(f.FieldType));
                        }
                    }
                }
            }
            finally
            {
                s_FillDepth--;
            }
        }
    }
}
