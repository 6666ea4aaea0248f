// Stand-in for UnityEngine.WWW: only its URL escaping.
using System;
using System.Text;

namespace UnityEngine
{
    public static class WWW
    {
        public static string EscapeURL(string s, Encoding e)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }
}
