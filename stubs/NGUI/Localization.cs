// Stand-in for NGUI's Localization (the NGUI package is absent).
using System.Collections.Generic;

public static class Localization
{
    private static readonly Dictionary<string, Dictionary<string, string>> _languages =
        new Dictionary<string, Dictionary<string, string>>();

    public static string language = "English";

    /// <summary>Loads (or replaces) the texts of one language.</summary>
    public static void Set(string languageName, Dictionary<string, string> texts)
    {
        _languages[languageName] = texts;
    }

    /// <summary>The text of <paramref name="key"/> in the current language, or the key itself when it has none.</summary>
    public static string Get(string key)
    {
        Dictionary<string, string> texts;
        string text;
        if (_languages.TryGetValue(language, out texts) && texts.TryGetValue(key, out text))
            return text;
        return key;
    }
}
