/*
 * Static lookup of localized texts, loaded one group at a time from Resources and cached per
 * group. The current language is taken from PlayerPrefs, or else from the system language, the
 * first time it is needed. SwitchLanguage stores the new choice and empties the cache, so every
 * group reloads in the new language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by group and key, read from Resources/Languages/{language}/{group} (a LanguageAsset);
/// a group missing in the current language falls back to English, a missing key gives the key.
/// </summary>
public static class Language
{
    private const string PrefsKey = "Language";
    private const string DefaultGroup = "Common";

    /// <summary>
    /// Null until first read, so the saved or system language is resolved lazily.
    /// </summary>
    private static LanguageCode? _current;
    private static readonly Dictionary<string, Dictionary<string, string>> _groups = new Dictionary<string, Dictionary<string, string>>();

    public static LanguageCode CurrentLanguage()
    {
        if (_current == null)
        {
            LanguageCode saved;
            // A stored value that does not parse as a LanguageCode falls back to the system
            // language.
            _current = Enum.TryParse(PlayerPrefs.GetString(PrefsKey, string.Empty), out saved) ? saved : FromSystemLanguage(Application.systemLanguage);
        }
        return _current.Value;
    }

    public static void SwitchLanguage(LanguageCode language)
    {
        _current = language;
        // Emptying the cache forces each group to load again from the new language folder.
        _groups.Clear();
        PlayerPrefs.SetString(PrefsKey, language.ToString());
        FontTexturesLoader.TryLoadFontTextures(language);
    }

    public static string Get(string key)
    {
        return Get(key, DefaultGroup);
    }

    public static string Get(string key, string group)
    {
        string value;
        // A missing key returns the key itself, so absent texts show their key.
        return GetGroup(group).TryGetValue(key, out value) ? value : key;
    }

    public static bool Has(string key, string group)
    {
        return GetGroup(group).ContainsKey(key);
    }

    private static Dictionary<string, string> GetGroup(string group)
    {
        Dictionary<string, string> texts;
        if (_groups.TryGetValue(group, out texts))
        {
            return texts;
        }
        texts = new Dictionary<string, string>();
        // English is used only when the whole group asset is missing. Keys missing from an
        // existing asset are not filled from English.
        var asset = Resources.Load<LanguageAsset>(string.Format("Languages/{0}/{1}", CurrentLanguage(), group))
                    ?? Resources.Load<LanguageAsset>(string.Format("Languages/{0}/{1}", LanguageCode.EN, group));
        if (asset != null)
        {
            foreach (var data in asset.values)
            {
                // A later duplicate key overwrites an earlier one. Values are XML-unescaped once,
                // at load time.
                texts[data.key] = data.value.UnescapeXML();
            }
        }
        // Empty groups are cached too, so a missing asset is not looked up again until
        // SwitchLanguage.
        _groups[group] = texts;
        return texts;
    }

    private static LanguageCode FromSystemLanguage(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Russian: return LanguageCode.RU;
            case SystemLanguage.German: return LanguageCode.DE;
            case SystemLanguage.French: return LanguageCode.FR;
            case SystemLanguage.Spanish: return LanguageCode.ES;
            case SystemLanguage.Italian: return LanguageCode.IT;
            case SystemLanguage.Portuguese: return LanguageCode.PT;
            case SystemLanguage.Turkish: return LanguageCode.TR;
            case SystemLanguage.Dutch: return LanguageCode.NL;
            case SystemLanguage.Polish: return LanguageCode.PL;
            case SystemLanguage.Japanese: return LanguageCode.JA;
            case SystemLanguage.Korean: return LanguageCode.KO;
            case SystemLanguage.Chinese: return LanguageCode.ZH;
            case SystemLanguage.Arabic: return LanguageCode.AR;
            // Any system language not listed maps to English.
            default: return LanguageCode.EN;
        }
    }
}
