/*
 * Provides display strings keyed by codes. The static constructor reads DataManager.Language,
 * seeds four common strings and, unless the language comes from the server, loads
 * "Config/<language>/Language" into DicLanguage. Seeding and loading both keep the first value
 * stored for a code, so seeded strings win over the file. GetLanguage reloads the file once on a
 * miss and returns "error" if the code is still absent.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonTool.Xml;

public class LanguageManager {

    private static string _codeValueFile;

    /// <summary>
    /// 语言内容字典
    /// </summary>
    public static Dictionary<string, string> DicLanguage;

    static LanguageManager()
    {
        // Reading LanguageDirName runs DataManager's static constructor if it has not run yet.
        _codeValueFile = string.Format("Config/{0}/Language", LanguageDirName);
        DicLanguage = new Dictionary<string, string>();
        AddCommonUseLanguage();
        if (!IsLanguageFromServer)
        {
            Load();
        }
    }

    /// <summary>
    /// 添加常用语言
    /// </summary>
    private static void AddCommonUseLanguage()
    {
        // Any language other than "cn" gets the Korean strings.
        if (IsCn)
        {
            AddDictionary("200,092", "您确定要退出游戏么？");
            AddDictionary("200,012", "确定");
            AddDictionary("200,093", "取消");
            AddDictionary("000,000", "重连");
        }
        else
        {
            AddDictionary("200,092", "게임을 종료하시겠습니까?");
            AddDictionary("200,012", "확인");
            AddDictionary("200,093", "취소");
            AddDictionary("000,000", "다시연결");
        }
    }

    private static void AddDictionary(string _key, string _value) 
    {
        if (!LanguageManager.DicLanguage.ContainsKey(_key))
        {
            LanguageManager.DicLanguage.Add(_key, _value);
        }
    }

    public static string LanguageDirName
    {
        get { return DataManager.Language; }
    }

    /// <summary> 是否中文环境 /// </summary>
    public static bool IsCn
    {
        get
        {
            return LanguageDirName == "cn";
        }
    }

    /// <summary>是否韩文环境 /// </summary>
    public static bool IsKorea
    {
        get { return LanguageDirName == "kr"; }
    }

    public static bool IsLanguageFromServer
    {
        get { return DataManager.IsLanguageFromServer; }
    }

    /// <summary>
    /// 从对应语言文件中加载所有的语言
    /// </summary>
    public static void Load()
    {
        XmlDocument loadXML = new XmlDocument();
        TextAsset bindata = (TextAsset)Resources.Load(_codeValueFile, typeof(TextAsset));

        // A missing file is skipped, leaving only the entries already in the dictionary.
        if (bindata == null)
        {
            return;
        }

        loadXML.LoadXml(bindata.text);

        foreach (XmlNode languageNode in loadXML.FirstChild)
        {
            if (!DicLanguage.ContainsKey(languageNode.Attributes["code"].Value))
            {
                DicLanguage.Add(languageNode.Attributes["code"].Value, languageNode.InnerText);
            }
        }
    }

    /// <summary>
    /// 根据语言编号获取对应语言
    /// </summary>
    /// <param name="code">语言编号</param>
    /// <returns></returns>
    public static string GetLanguage(string code)
    {
        string language = string.Empty;
        // On a miss TryGetValue sets language to null, which starts the reload below, so every
        // miss reads the whole file again; "200,012" is found among the seeded entries without any
        // load.
        DicLanguage.TryGetValue(code, out language);

        if (language == null)
        {
            Load();
            DicLanguage.TryGetValue(code, out language);
        }
  
        return language == null ? "error" : language;
    }
}
