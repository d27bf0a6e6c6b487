using UnityEngine;

/// <summary>
/// The device keychain: one entry of data under the app's key, kept apart from the save. Stored
/// in PlayerPrefs on this device.
/// </summary>
public static class KeyChainBinding
{
    private const string AppKeyPref = "KeyChain.AppKey";
    private const string DataPref = "KeyChain.Data";

    /// <summary>
    /// Both are null when nothing is stored.
    /// </summary>
    public static void GetKeyChainData(out string appKey, out string data)
    {
        appKey = PlayerPrefs.HasKey(AppKeyPref) ? PlayerPrefs.GetString(AppKeyPref) : null;
        data = PlayerPrefs.HasKey(DataPref) ? PlayerPrefs.GetString(DataPref) : null;
    }

    public static void SetKeyChainData(string appKey, string data)
    {
        PlayerPrefs.SetString(AppKeyPref, appKey);
        PlayerPrefs.SetString(DataPref, data);
        PlayerPrefs.Save();
    }

    public static void DeleteKeyChainData()
    {
        PlayerPrefs.DeleteKey(AppKeyPref);
        PlayerPrefs.DeleteKey(DataPref);
        PlayerPrefs.Save();
    }
}
