// Stand-in for UnityEngine.Input: keys, buttons and axes set by the host; a press counts as "down" in the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<string> s_Held = new HashSet<string>();
        static Dictionary<string, int> s_DownFrame = new Dictionary<string, int>();
        static Dictionary<string, int> s_UpFrame = new Dictionary<string, int>();
        static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool held)
        {
            Set("key:" + key, held);
        }

        public static void SetButton(string buttonName, bool held)
        {
            Set("button:" + buttonName, held);
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void ClearKeys()
        {
            foreach (string name in new List<string>(s_Held))
            {
                if (name.StartsWith("key:"))
                {
                    Set(name, false);
                }
            }
        }

        internal static void ClearAll()
        {
            s_Held.Clear();
            s_DownFrame.Clear();
            s_UpFrame.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }

        static void Set(string name, bool held)
        {
            if (held && s_Held.Add(name))
            {
                s_DownFrame[name] = Time.frameCount + 1;
            }
            else if (!held && s_Held.Remove(name))
            {
                s_UpFrame[name] = Time.frameCount + 1;
            }
        }

        static bool IsFrame(Dictionary<string, int> frames, string name)
        {
            int frame;
            return frames.TryGetValue(name, out frame) && frame == Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains("key:" + key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return IsFrame(s_DownFrame, "key:" + key);
        }

        // A key by Unity's name for it, e.g. "a", "space".
        public static bool GetKeyDown(string name)
        {
            // Names are parsed as enum names, ignoring case, so "a" and "space" work. Unity's name
            // "up" throws here, and "1" parses as the number 1 rather than Alpha1, which is what
            // Unity means by it.
            return GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), name, true));
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return IsFrame(s_UpFrame, "key:" + key);
        }

        public static bool GetButton(string buttonName)
        {
            return s_Held.Contains("button:" + buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return IsFrame(s_DownFrame, "button:" + buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, where Unity throws for an axis missing from
            // its input settings. The value comes back exactly as set, without the smoothing
            // Unity's GetAxis applies.
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        // Mouse buttons are the keys Mouse0, Mouse1 and Mouse2.
        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
