/*
 * Lazily creates one shared instance that loads a Resources text asset named after the device
 * language. It parses each non-empty "key=value" line into a dictionary, and GetValue returns null
 * for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager
{
    private static LocalizationManager _instance;
    private Dictionary<string, string> dic = new Dictionary<string, string>();

    public LocalizationManager() { 
        // language is set once, when the class is first used. A matching TextAsset must exist
        // under Resources.
        TextAsset textAsset = Resources.Load<TextAsset>(language);

        string text = textAsset.text;
        string[] lines = text.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }
            // A line without '=' makes kv[1] throw, and a repeated key makes Add throw.
            string[] kv = line.Split('=');
            dic.Add(kv[0], kv[1]);
        }
    }

    public static LocalizationManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }

    private const string chinese = "Chinese";

    private const string english = "English";

    private const string japanese = "Japanese";

    public static string language = GetLanguage();

    //获取语言
    public static string GetLanguage()
    {
        // Chinese and ChineseSimplified map to Chinese and Japanese maps to Japanese. Every other
        // language, including ChineseTraditional, falls back to English.
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            return chinese;
        }
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return chinese;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return japanese;
        }
        return english;

    }

    //获取对应键的值
    public string GetValue(string key)
    {
        if (!dic.ContainsKey(key))
        {
            return null;
        }
        string result = null;

        dic.TryGetValue(key,out result);
        return result;
    }

}
