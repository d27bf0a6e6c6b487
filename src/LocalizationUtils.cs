/*
 * Picks plural-form texts for the current language, reverses Arabic strings and notifies ILocalize
 * components after a language switch. GetPluralized asks GetPluralForm for a form, tries key_form
 * and otherwise falls back to the bare key; GetPluralizedFormat then puts the count into {0}.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Plural forms (key suffixed _one/_few/_many/_other, the bare key when a form is missing), Arabic
/// helpers and the language-switch notice.
/// </summary>
public static class LocalizationUtils
{
    public static string GetPluralized(string key, string group, int count)
    {
        string formKey = key + "_" + GetPluralForm(count);
        return Language.Has(formKey, group) ? Language.Get(formKey, group) : Language.Get(key, group);
    }

    public static string GetPluralizedFormat(string key, string group, int count)
    {
        return string.Format(GetPluralized(key, group, count), count);
    }

    public static bool IsCurrentLanguageArabic()
    {
        return Language.CurrentLanguage() == LanguageCode.AR;
    }

    public static string ReverseArabicString(string text)
    {
        // Reverses UTF-16 chars one by one.
        return new string(text.Reverse().ToArray());
    }

    /// <summary>
    /// Tells every ILocalize component in the scenes that the language changed.
    /// </summary>
    public static void UpdateILocalize()
    {
        // FindObjectsOfType returns only active objects, so inactive components are not notified
        // here.
        foreach (var localize in Object.FindObjectsOfType<MonoBehaviour>().OfType<ILocalize>())
        {
            localize.OnLanguageSwitch();
        }
    }

    private static string GetPluralForm(int count)
    {
        // Negative counts take the form of their absolute value.
        int n = Mathf.Abs(count);
        switch (Language.CurrentLanguage())
        {
            case LanguageCode.RU:
            case LanguageCode.PL:
                // For example, 21 gives "one", while 11 fails the n % 100 check.
                if (n % 10 == 1 && n % 100 != 11)
                {
                    return "one";
                }
                // 22 gives "few", 12 to 14 give "many", and 25 gives "many".
                return n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 12 || n % 100 > 14) ? "few" : "many";
            case LanguageCode.JA:
            case LanguageCode.KO:
            case LanguageCode.ZH:
            case LanguageCode.TR:
                // These languages use a single form, so only key_other or the bare key is read.
                return "other";
            default:
                // 0 and 2 both give "other".
                return n == 1 ? "one" : "other";
        }
    }
}
