/*
 * Caches Android identifiers for the rest of the game: an advertising ID that Unity's asynchronous
 * callback delivers, an install referrer read once through the Java bridge and passed on to the
 * Adjust SDK, and a trimmed OS version string. GetAdvertisingId returns null until
 * RequestAdvertisingIdAsync has run and its callback has fired.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public static class AndroidUtils
{
    static bool _installReferrerReceived;
    static string _installReferrer;
    static string _advertisingId;
    static Application.AdvertisingIdentifierCallback _connectAdvertisingIdCallback;

    /// <summary>
    /// Takes the version after "Android OS": major with an optional minor and patch. For example,
    /// "Android OS 9.0.1 / API-28" gives "9.0.1".
    /// </summary>
    static Regex _osVersionRegex = new Regex(@"Android OS (\d+(\.\d+){0,2})");

    public static string GetAdvertisingId()
    {
        return _advertisingId;
    }

    public static void RequestAdvertisingIdAsync()
    {
        // The delegate is created on the first request and reused for later ones.
        if (_connectAdvertisingIdCallback == null)
            _connectAdvertisingIdCallback = OnGetAdvertisingId;
        Application.RequestAdvertisingIdentifierAsync(_connectAdvertisingIdCallback);
    }

    public static string GetInstallReferrer()
    {
        if (!_installReferrerReceived)
        {
            // The flag is set before the Java calls, so later calls never repeat them, even if one
            // throws, and then return the cached value, possibly null.
            _installReferrerReceived = true;
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass receiver =
                new AndroidJavaClass("play.war.backoffice.utilities.ReferrerReceiver");

            _installReferrer = receiver.CallStatic<string>("getReferrer", activity);
            
            AndroidJavaClass client = new AndroidJavaClass("com.adjust.sdk.Adjust");
            AndroidJavaObject instance = client.CallStatic<AndroidJavaObject>("getDefaultInstance");
            instance.Call("sendReferrer", _installReferrer);
                       
        }
        Debug.LogFormat("GET INSTALL REFERRER {0}", _installReferrer ?? "null");
        return _installReferrer;
    }

    public static string GetAndroidOSVersion()
    {
        var osVersion = SystemInfo.operatingSystem;
        // "Android OS 9 / API-28" gives "9". With no match, the full system string is returned
        // unchanged.
        var match = _osVersionRegex.Match(osVersion);
        if (match.Success)
        {
            osVersion = match.Groups[1].Value;
        }
        return osVersion;
    }

    private static void OnGetAdvertisingId(string advertisingId, bool trackingEnabled, string errorMsg)
    {
        // The ID is stored whatever trackingEnabled or errorMsg say; those two are only logged.
        _advertisingId = advertisingId;
        Debug.LogFormat("ADVERTISING ID RECEIVED {0}, {1}, {2}", _advertisingId, trackingEnabled, errorMsg);
    }
}
