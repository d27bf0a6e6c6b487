/*
 * Debug screen that reads the device id and starts the Facebook SDK on Start. It then draws two
 * buttons: one builds a UserAccountData and updates its services data, and the other logs in to
 * Facebook and logs the result.
 */
using UnityEngine;

public class TestNewServer : MonoBehaviour 
{
    public string deviceId;

    void Start()
    {
        deviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;

        MonoSingleton<SocialController>.Instance.FriendsPlatform.InitFbSdk(() => { });
    }

    void OnGUI()
    {
        if (GUILayout.Button("Start game"))
        {
            var accountData = new UserAccountData();
            accountData.UpdateServicesData();
        }
        if (GUILayout.Button("Start with FB"))
        {
            // Subscribes before starting the login so that the result reaches OnFBLogin.
            MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += OnFBLogin;
            MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking();
        }
    }

    void OnFBLogin(bool succes)
    {
        Debug.Log("OnFBLogin: " + succes);
    }

    void OnLogin(string resp, string error)
    {
        if (!string.IsNullOrEmpty(error))
        {
            Debug.LogError("OnLoginError: " + error);
        }
        else
        {
            Debug.Log("OnLoginResponse: " + resp);
        }
    }

}
