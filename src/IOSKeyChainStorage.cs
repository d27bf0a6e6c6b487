/*
 * Keeps key/value strings in the iOS keychain as one JSON object. The object is read through
 * KeyChainBinding on first access and cached, and on each change the whole object is written back.
 */
using SimpleJSON;
using UnityEngine;

public class IOSKeyChainStorage
{
    private JSONClass _cachedData;

    public string GetData(string key)
    {
        if (_cachedData == null)
        {
            _cachedData = GetAllData();
        }
        return _cachedData[key];
    }

    public void SetData(string key, string data)
    {
        if (_cachedData == null)
        {
            _cachedData = GetAllData();
        }
        // Only a changed value triggers a keychain write.
        if (!data.Equals(_cachedData[key]))
        {
            _cachedData[key] = data;
            SaveAllData();
        }
    }

    public void RemoveAllData()
    {
        // Dropping the cache makes the next GetData or SetData reload from the keychain.
        _cachedData = null;
        KeyChainBinding.DeleteKeyChainData();
    }

    private JSONClass GetAllData()
    {
        var result = new JSONClass();
        string appKey;
        string data;
        KeyChainBinding.GetKeyChainData(out appKey, out data);
        Debug.LogFormat("appKey = {0}", appKey);
        // With no app key, or when parsing throws, an empty object is returned.
        if (appKey != null)
        {
            try
            {
                var json = JSON.Parse(data);
                result = json.AsObject;
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Cant parse keychain json! " + ex.Message);
            }
        }

        return result;
    }

    private void SaveAllData()
    {
        // The entire cached object is stored under the keyChainKey from general settings.
        KeyChainBinding.SetKeyChainData(ResourceManager.GetGeneralSettings().keyChainKey, _cachedData.ToString());
    }
}
