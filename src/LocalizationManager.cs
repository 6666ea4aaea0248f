 /*
  * Looks up localized strings in tab-separated tables. Init loads the main text table from
  * Config/Text/LocalText and sets Chinese as the language. GetText and GetTextByFormat then read a
  * row by id and take the column whose index equals the current Language value. Other tables can
  * be registered from raw text and read by table name.
  */
 using UnityEngine;
using System.Collections.Generic;
using TextTool;

public class LocalizationManager : BaseManager<LocalizationManager>
{
    /// <summary>
    /// The values double as column indexes in the text table, where column 0 holds the row id: eCN
    /// reads column 1, eEN column 2 and eTC column 3.
    /// </summary>
    public enum Language
    {
        eCN = 1,
        eEN,
        eTC,
    }

    private const string mLocalPath = "Config/Text/LocalText";

    Language mLanguage;
    TableReader mLocalTextData;
    SystemLanguage mSystemLanguage;

    Dictionary<string, TableReader> mLocalDataDictionary;

    Dictionary<SystemLanguage, int> mLocalMap;

    public override bool Init(params object[] pParas)
    {
        TextAsset text = ResourcesLoader.loadResource<TextAsset>(mLocalPath);
        mLanguage = Language.eCN;
        mLocalTextData = new TableReader(text.text);
        mLocalDataDictionary = new Dictionary<string, TableReader>();
        mLocalMap = new Dictionary<SystemLanguage, int>();

        return true;
    }



    public void LoadTextResByStringData(string textName, string data)
    {
        TableReader tableReader = new TableReader(data);
        // Registering a name that is already present throws, because Dictionary.Add rejects
        // duplicate keys.
        mLocalDataDictionary.Add(textName, tableReader);
    }

    /// <summary>
    /// An unregistered table name throws KeyNotFoundException. Only a missing row or column inside
    /// a registered table falls back to an empty string.
    /// </summary>
    public string GetDataByDictionary(string textName, string rowName, string columnName)
    {
        return mLocalDataDictionary[textName].GetData(rowName, columnName);
    }

    public string GetDataByDictionary(string textName, string rowName, int columnIndex)
    {
        return mLocalDataDictionary[textName].GetData(rowName, columnIndex);
    }
    public void SetLanguage(Language language)
    {
        mLanguage = language;
    }
    public bool CheckIsCN()
    {

        return mLanguage == Language.eCN;
    }
    public string GetText(string id)
    {
        return mLocalTextData.GetData(id, (int)mLanguage);
    }
    public string GetText(int id)
    {
        return mLocalTextData.GetData(id.ToString(), (int)mLanguage);
    }

    public string GetTextByFormat(string id, params object[] paras)
    {
        return string.Format(mLocalTextData.GetData(id, (int)mLanguage), paras);

    }
    public string GetTextByFormat(int id, params object[] paras)
    {
        return string.Format(mLocalTextData.GetData(id.ToString(), (int)mLanguage), paras);
    }
    public string GetLocalText(string rowName, string columnName)
    {
        return mLocalTextData.GetData(rowName, columnName);
    }
    public string GetLocalText(string rowName, int columnIndex)
    {
        return mLocalTextData.GetData(rowName, columnIndex);
    }


}
