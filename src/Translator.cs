using System.Collections.Generic;

/// <summary>
/// English texts; an unknown key comes back as itself.
/// </summary>
public static class Translator
{
    static Dictionary<string, string> words = new Dictionary<string, string>
    {
        { "boss", "Boss" },
        { "tutorial", "Tutorial" },
    };

    // Level names by full level id.
    static Dictionary<string, string> misc = new Dictionary<string, string>
    {
        { "1.1.1", "The First Steps" },
        { "1.1.2", "Into the Woods" },
    };

    public static string getTranslation(string key)
    {
        return words.TryGetValue(key, out string text) ? text : key;
    }

    public static string getMiscTranslation(string key)
    {
        return misc.TryGetValue(key, out string text) ? text : key;
    }
}
