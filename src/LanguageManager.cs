using System.Collections.Generic;

public enum Language
{
    Chinese,
    English
}

/// <summary>
/// The app's language, read once from the phone's display language, and the UI texts in it.
/// </summary>
public class LanguageManager
{
    private static LanguageManager instance;

    public Language language;

    // key -> { 中文, English }
    private Dictionary<string, string[]> uiTexts = new Dictionary<string, string[]>
    {
        { "fireWallMsgPanel_content", new[] { "请在PC防火墙中允许以下程序：", "Please allow the following in the PC firewall: " } }
    };

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
            }
            return instance;
        }
    }

    private LanguageManager()
    {
        string displayLanguage = VALREVIOAndroidMethodManager.GetInstance().UnityGetDisplayLanguage();
        language = displayLanguage != null && displayLanguage.StartsWith("zh") ? Language.Chinese : Language.English;
    }

    public string LanguageSetUIText(string key)
    {
        return uiTexts[key][(int)language];
    }
}
