using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Device and application helpers: frame rate, drag threshold, screen sleep, links, ids and logs.
/// </summary>
public static class AppUtils
{
    private const int HDMinScreenHeight = 1280;

    public static void SetDefaultFPSMode()
    {
        SetFPSMode(FPSMode.High);
    }

    public static void SetFPSMode(FPSMode mode)
    {
        Application.targetFrameRate = (int)mode;
    }

    /// <summary>
    /// The distance in pixels a touch must move before it counts as a drag.
    /// </summary>
    public static void UpdateDragThreshold(float threshold)
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.pixelDragThreshold = (int)threshold;
        }
    }

    public static void EnableScreenSleep(bool enable)
    {
        Screen.sleepTimeout = enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
    }

    public static void OpenLinkInNewTab(string url, bool newTab = true)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Sends a message to the engine's cloud diagnostics; here it goes to the log.
    /// </summary>
    public static void LogToUnityServer(string message)
    {
        Debug.LogWarning("[UnityServer] " + message);
    }

    /// <summary>
    /// The fake device id saved by the dev panel when there is one, else the device's own.
    /// </summary>
    public static string GetDeviceId()
    {
        string fakeDeviceId = GlobalStorageController.Instance.LocalStorage.GetFakeDeviceId();
        return string.IsNullOrEmpty(fakeDeviceId) ? SystemInfo.deviceUniqueIdentifier : fakeDeviceId;
    }

    public static string GetActualUserId()
    {
        return GameServer.Instance.GetActualId;
    }

    public static string GetMobileOSVersion()
    {
        return SystemInfo.operatingSystem;
    }

    /// <summary>
    /// The store's install referrer, as the Android store gives it.
    /// </summary>
    public static string GetInstallReferrer()
    {
        return AndroidUtils.GetInstallReferrer();
    }

    /// <summary>
    /// The query string of the page the web build runs in, without the '?'.
    /// </summary>
    public static string GetQueryString()
    {
        string url = Application.absoluteURL ?? string.Empty;
        int index = url.IndexOf('?');
        return index < 0 ? string.Empty : url.Substring(index + 1);
    }

    /// <summary>
    /// HD art for screens at least HDMinScreenHeight pixels on their long side.
    /// </summary>
    public static AssetBundlesVariant GetAssetBundleVariant()
    {
        return Mathf.Max(Screen.width, Screen.height) >= HDMinScreenHeight ? AssetBundlesVariant.GraphicsHD : AssetBundlesVariant.GraphicsSD;
    }
}
