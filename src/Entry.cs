/*
 * On scene start, authenticates the social platform, logs a debug-mode warning and requests the
 * advertising id asynchronously.
 */
using UnityEngine;

public class Entry : MonoBehaviour {

    public Entry()
    {
        
    }

    void Start () {
        SocialServices.SocialServicesPlatform.Authenticate (false);
        if (ResourceManager.GetGeneralSettings().DebugMode) {
            Debug.LogWarning ("Main menu scene loaded");
        }
        AndroidUtils.RequestAdvertisingIdAsync();
    }
}
