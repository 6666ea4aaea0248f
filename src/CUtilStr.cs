/*
 * Small static string helpers: one treats null or empty text as bad, the other puts
 * Application.dataPath and a slash in front of a relative path.
 */
using UnityEngine;


public class CUtilStr
{


    //---------------------------------------
    public static bool isBadString(string str)
    {
        return null == str || "" == str || 0 == str.Length;
    }

    /// <summary>
    /// 组装得到一个带给定文件名的完整的文件绝对路径(不包含放在Resources中的 , 因为它是在其他文件夹来的)
    /// </summary> 
    public static string fMakeFullPathFileName(string path)
    {
        string szPathFileName = Application.dataPath + "/" + path;
        return szPathFileName;
    }
};
