/*
 * Looks up display text by key from an XML text asset in Resources. It keeps one dictionary for
 * the current language and one for the EN column. CreateContent parses the asset, and AddContent
 * fills both dictionaries in one pass from each TextKey entry. The Content and DefaultContent
 * getters rebuild whenever their dictionary is empty, and a language change rebuilds at once.
 * GetText tries the current language, then the default, then returns the key with a missing-text
 * suffix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class Localization 
{
    public const string LANGUAGE_ENGLISH = "EN";           //英文
    public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN";   //中文
    public const string LANGUAGE_JAPANESE = "JP";           //日本
    public const string LANGUAGE_FRENCH = "FR";              //法国
    public const string LANGUAGE_GERMAN = "GE";              //德国
    public const string LANGUAGE_ITALY = "IT";              //意大利
    public const string LANGUAGE_KOREA = "KR";              // 韩国
    public const string LANGUAGE_RUSSIA = "RU";             // 俄国
    public const string LANGUAGE_SPANISH = "SP";            // 西班牙
    public const string LANGUAGE_DEFAULT = "EN";            //语言默认值

    /// <summary>
    /// The asset must load as a TextAsset holding XML. If the load returns null or the text does
    /// not parse, CreateContent logs the exception and returns with the dictionaries untouched.
    /// </summary>
    private const string CONTENT_FILE_NAME = "LocalizationText";            //加载的文件地址 （resource 下）
    /// <summary>
    /// Only direct children of the container with this local name become entries. Each must have
    /// the name attribute, or AddContent throws a NullReferenceException that nothing here catches.
    /// </summary>
    private const string XML_NODE_KEY = "TextKey";			//xml数据起点
    private const string XML_ATTRIBUTE_NAME = "name";        //xml当前数据简称


    /// <summary>
    /// Appended to the key and stored as the value when a key occurs more than once. For example,
    /// "Play" becomes "Play has been found multiple times in the XML allowed only once!".
    /// </summary>
    private const string ALERT_DUMPLACATION = " has been found multiple times in the XML allowed only once!";
    /// <summary>
    /// GetText returns the key plus this suffix when neither dictionary has the key. For example,
    /// "Exit" becomes "Exit No Text defined".
    /// </summary>
    private const string ALERT_KEY_MISSING = " No Text defined";

    /// <summary>
    /// Holds text from the child element whose name equals _language.
    /// </summary>
    private static IDictionary<string, string> _content = new Dictionary<string, string>();        //多语言字典协议
    /// <summary>
    /// Holds text from the EN child of each entry. When _language is EN, both dictionaries hold the
    /// same pairs.
    /// </summary>
    private static IDictionary<string, string> _defaultContent = new Dictionary<string, string>();        //多语言字典协议
    private static string _language = LANGUAGE_DEFAULT;                            //当前语言类型

    //当前语言类型
    private static string Language
    {
        get
        {
            return _language;
        }
        // Only a different code triggers a reload, so setting the same language again does not
        // reparse. Codes are not validated: a code with no matching XML children leaves _content
        // empty. Each later Content access then reparses the asset, and lookups fall back to the
        // default dictionary.
        set
        {
            if (_language != value)
            {
                _language = value;
                CreateContent();
            }
        }
    }

    /// <summary>
    /// 根据简称简称获取语言内容
    /// </summary>
    /// <param name="key">简称</param>
    public static string GetText(string key)
    {
        string value = string.Empty;
        Content.TryGetValue(key, out value);
        // TryGetValue writes null on a miss, which replaces the initial empty string, so null is
        // the miss test. An entry whose XML text is empty is stored as an empty string and
        // returned as is, without the fallback.
        if (value == null)
        {
            DefaultContent.TryGetValue(key, out value);
            if (value == null)
            {
                return key + ALERT_KEY_MISSING;
            }
        }
        return value;
    }

    /// <summary>
    /// 返回语言类型的简称
    /// </summary>
    public static string GetLanguage()
    {
        return Language;
    }

    /// <summary>
    /// 系统语言枚举转化为语言简称
    /// </summary>
    /// <param name="pEnum">系统语言枚举</param>
    public static string LanguageEnumToString(SystemLanguage pEnum)
    {
        // Only Chinese, ChineseSimplified, French, German, Italian, Japanese, Korean, Russian and
        // Spanish get their own code. Every other value resolves to English, including
        // ChineseTraditional, Unknown and any enum value not listed. For example, Portuguese gives
        // "EN".
        switch (pEnum)
        {
            case SystemLanguage.Afrikaans: return LANGUAGE_ENGLISH;
            case SystemLanguage.Arabic: return LANGUAGE_ENGLISH;
            case SystemLanguage.Basque: return LANGUAGE_ENGLISH;
            case SystemLanguage.Belarusian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Bulgarian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Catalan: return LANGUAGE_ENGLISH;
            case SystemLanguage.Chinese: return LANGUAGE_SIMPLIFIED_CHINESE;
            case SystemLanguage.Czech: return LANGUAGE_ENGLISH;
            case SystemLanguage.Danish: return LANGUAGE_ENGLISH;
            case SystemLanguage.Dutch: return LANGUAGE_ENGLISH;
            case SystemLanguage.English: return LANGUAGE_ENGLISH;
            case SystemLanguage.Estonian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Faroese: return LANGUAGE_ENGLISH;
            case SystemLanguage.Finnish: return LANGUAGE_ENGLISH;
            case SystemLanguage.French: return LANGUAGE_FRENCH;
            case SystemLanguage.German: return LANGUAGE_GERMAN;
            case SystemLanguage.Greek: return LANGUAGE_ENGLISH;
            case SystemLanguage.Hebrew: return LANGUAGE_ENGLISH;
            case SystemLanguage.Icelandic: return LANGUAGE_ENGLISH;
            case SystemLanguage.Indonesian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Italian: return LANGUAGE_ITALY;
            case SystemLanguage.Japanese: return LANGUAGE_JAPANESE;
            case SystemLanguage.Korean: return LANGUAGE_KOREA;
            case SystemLanguage.Latvian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Lithuanian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Norwegian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Polish: return LANGUAGE_ENGLISH;
            case SystemLanguage.Portuguese: return LANGUAGE_ENGLISH;
            case SystemLanguage.Romanian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Russian: return LANGUAGE_RUSSIA;
            case SystemLanguage.SerboCroatian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Slovak: return LANGUAGE_ENGLISH;
            case SystemLanguage.Slovenian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Spanish: return LANGUAGE_SPANISH;
            case SystemLanguage.Swedish: return LANGUAGE_ENGLISH;
            case SystemLanguage.Thai: return LANGUAGE_ENGLISH;
            case SystemLanguage.Turkish: return LANGUAGE_ENGLISH;
            case SystemLanguage.Ukrainian: return LANGUAGE_ENGLISH;
            case SystemLanguage.Vietnamese: return LANGUAGE_ENGLISH;
            case SystemLanguage.ChineseSimplified: return LANGUAGE_SIMPLIFIED_CHINESE;
            case SystemLanguage.ChineseTraditional: return LANGUAGE_ENGLISH;
            case SystemLanguage.Unknown: return LANGUAGE_ENGLISH;
            default: return LANGUAGE_DEFAULT;
        }
    }

    /// <summary>
    /// 设置游戏语言版本
    /// </summary>
    /// <param name="language"> 语言的枚举 </param>
    public static void SetLanguage(SystemLanguage language)
    {
        // Funnels the enum through the same setter as a raw code, so the reload rule in Language
        // applies to both overloads.
        SetLanguage(LanguageEnumToString(language));
    }

    /// <summary>
    /// 设置游戏语言版本
    /// </summary>
    /// <param name="language"> 语言的简称 </param>
    public static void SetLanguage(string language)
    {
        Localization.Language = language;
    }

    /// <summary>
    /// 当前语言字典
    /// </summary>
    private static IDictionary<string, string> Content
    {
        get 
        {
            // CreateContent clears and refills both dictionaries together. A rebuild triggered
            // here therefore also refreshes the default dictionary.
            if (_content == null || _content.Count == 0)
            {
                CreateContent();
            }
            return _content;
        }
    }

    /// <summary>
    /// 默认语言字典
    /// </summary>
    private static IDictionary<string, string> DefaultContent
    {
        get
        {
            if (_defaultContent == null || _defaultContent.Count == 0)
            {
                CreateContent();
            }
            return _defaultContent;
        }
    }

    /// <summary>
    /// 获取当前语言字典
    /// </summary>
    private static IDictionary<string, string> GetContent()
    {
        if (_content == null || _content.Count == 0)
        {
            CreateContent();
        }
        return _content;
    }

    /// <summary>
    /// 插入数据
    /// </summary>
    /// <param name="xNode"> 数据源根节点 </param>
    private static void AddContent(XmlNode xNode)
    {
        // Walks only the direct children of the container node. Nested TextKey elements deeper in
        // the tree are not read.
        foreach (XmlNode item in xNode.ChildNodes)
        {
            if (item.LocalName == XML_NODE_KEY)
            {
                var textKey = item.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
                var textValue = string.Empty;
                foreach (XmlNode textElement in item)
                {
                    //多语言字典
                    if (textElement.LocalName == _language)
                    {
                        textValue = string.IsNullOrEmpty(textElement.InnerText) ? string.Empty : textElement.InnerText;
                        // A second value for the same key, whether from a repeated TextKey or a
                        // repeated language child, replaces the stored text with the alert. Later
                        // repeats replace it again with the same alert, so the first text is never
                        // kept.
                        if (_content.ContainsKey(textKey))
                        {
                            _content.Remove(textKey);
                            _content.Add(textKey, textKey + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _content.Add(textKey, textValue);
                        }
                    }
                    //默认字典
                    if (textElement.LocalName == LANGUAGE_DEFAULT)
                    {
                        textValue = string.IsNullOrEmpty(textElement.InnerText) ? string.Empty : textElement.InnerText;
                        if (_defaultContent.ContainsKey(textKey))
                        {
                            _defaultContent.Remove(textKey);
                            _defaultContent.Add(textKey, textKey + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _defaultContent.Add(textKey, textValue);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建文字对应字典
    /// </summary>
    private static void CreateContent()
    {
        // 从Resources加载文本文件
        TextAsset textAsset = Resources.Load(CONTENT_FILE_NAME, typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the parser from fetching external resources, such as a DTD
        // referenced in the text.
        xmlDoc.XmlResolver = null;
        try
        {
            xmlDoc.LoadXml(textAsset.text);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
            return;
        }

        // 重新创建字典
        if (_content != null)
        {
            _content.Clear();
        }

        if (_defaultContent != null)
        {
            _defaultContent.Clear();
        }

        // 通过xmlDoc.ChildNodes.Item(1).ChildNodes.Item(0)获取到得节点为Texts
        // 通过Texts获取文字节点
        XmlNode firstNodeText = xmlDoc.ChildNodes.Item(1).ChildNodes.Item(0);
        AddContent(firstNodeText);
    }
}
