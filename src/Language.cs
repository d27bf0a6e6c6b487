/*
 * Declares a serializable list of language codes under a key, and a string extension that turns
 * the five predefined XML entities back into their characters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using MainNative;

[System.Serializable]
public class LanguageGroup
{
    public string key;
    public List<LanguageCode> languages = new List<LanguageCode>();
}

public static class StringExtensions
{
    public static string UnescapeXML(this string s)
    {
        // Null or empty input is returned as is, so the extension can be called on null.
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }

        string newString = s;
        newString = newString.Replace("&apos;", "\'");
        newString = newString.Replace("&quot;", "\"");
        newString = newString.Replace("&gt;", ">");
        newString = newString.Replace("&lt;", "<");
        // This is replaced last so an escaped entity stays escaped, e.g. "&amp;lt;" becomes
        // "&lt;", not "<".
        newString = newString.Replace("&amp;", "&");

        return newString;
    }
}
