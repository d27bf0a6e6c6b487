/*
 * Platform helpers where the focus and background calls do nothing and the browser queries throw
 * NotSupportedException; GetAppRequestIds reads the app query string, unescapes it twice and
 * returns the request_ids values, or null when they are absent.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class WebGLUtils
{
    public static void AppFocus()
    {
    }

    public static string GetBrowserVersion()
    {
        throw new NotSupportedException("Not supported on this platform");
    }

    public static string GetOperatingSystem()
    {
        throw new NotSupportedException("Not supported on this platform");
    }

    public static string GetUserAgentString()
    {
        throw new NotSupportedException("Not supported on this platform");
    }

    public static void RemoveBackground() { }

    private static Regex _requestIdRegex = new Regex("&request_ids=([\\d,]+)");
    public static string[] GetAppRequestIds()
    {
        var queryString = AppUtils.GetQueryString();

        // We need to decode twice due to FB encoding bug.
        queryString = WWW.UnEscapeURL(queryString);
        queryString = WWW.UnEscapeURL(queryString);
        Debug.Log(queryString);

        // request_ids are comma separated
        var match = _requestIdRegex.Match(queryString);
        if (match.Success)
        {
            // Example: "&request_ids=12,34" yields "12" and "34"; the pattern captures only digits
            // and commas and needs a leading ampersand.
            return match.Groups[1].Value.Split(new char[]{','});
        }
        return null;
    }
}
