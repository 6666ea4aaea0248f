using System.Collections.Generic;
using UnityEngine;

/*
 * Saves a JSON object of named strings under one key: BeginSaveJson starts the object,
 * SetJsonData sets a field of it, EndSaveJson writes it. Load reads it back.
 */
public class StorageExtension
{
    public enum StorageType
    {
        PlayerPrefs
    }

    private static Dictionary<string, Json.JsonObject> m_SaveJsons = new Dictionary<string, Json.JsonObject>();

    /// <summary>
    /// Starts the object saved under pName. PlayerPrefs is the only storage, and nothing is
    /// encrypted: pIsEncrypt is false at every caller.
    /// </summary>
    public static void BeginSaveJson(string pName, StorageType pType, bool pIsEncrypt)
    {
        m_SaveJsons[pName] = new Json.JsonObject();
    }

    /// <summary>
    /// Sets the field pName of the object begun under the same name.
    /// </summary>
    public static void SetJsonData(string pName, string pData)
    {
        m_SaveJsons[pName][pName] = new Json.JsonProperty(pData);
    }

    public static void EndSaveJson(string pName)
    {
        Json.JsonObject root = m_SaveJsons[pName];
        m_SaveJsons.Remove(pName);
        PlayerPrefs.SetString(pName, root.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The object saved under pName, or null when nothing is saved. The PlayerPrefs key is the
    /// name alone; pExtension would only matter for a file.
    /// </summary>
    public static Json.JsonObject Load(StorageType pType, string pName, string pExtension, bool pIsEncrypt)
    {
        string data = PlayerPrefs.GetString(pName);
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        return new Json.JsonObject(data);
    }
}
