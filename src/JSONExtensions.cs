/*
 * JSONObject helpers that add a field only when its value is meaningful, or escape a string before
 * adding it.
 */
using System;
using SimpleJSON;

public static class JSONExtensions
{
    public static void AddFieldEscaped(this JSONObject json, string name, string value)
    {
        // A null value is passed through unescaped; any other string goes through JSONNode.Escape.
        json.AddField(name, value == null ? value : JSONNode.Escape(value));
    }

    public static void AddFieldIfNotZero(this JSONObject json, string name, int value)
    {
        // Zero is left out: 0 adds nothing, while 5 adds the field.
        if (value != 0)
            json.AddField(name, value);
    }

    public static void AddFieldIfNotZero(this JSONObject json, string name, float value)
    {
        if (value != 0)
            json.AddField(name, value);
    }

    public static void AddFieldIfTrue(this JSONObject json, string name, bool value)
    {
        if (value)
            json.AddField(name, value);
    }

    public static void AddFieldIfNotNullAndNotEmpty(this JSONObject json, string name, string value)
    {
        // Both null and empty strings are skipped.
        if (!String.IsNullOrEmpty(value))
            json.AddField(name, value);
    }
}
