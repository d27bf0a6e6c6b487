using System;
using UnityEngine;

/// <summary>
/// The player's social side: the Facebook friends platform and sharing through the system share.
/// </summary>
public class SocialController : MonoSingleton<SocialController>
{
    public FacebookSocialPlatform FriendsPlatform { get; private set; }

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        FriendsPlatform = new FacebookSocialPlatform();
    }

    /// <summary>
    /// A share needs its entry in the social settings, and Facebook sharing switched on.
    /// </summary>
    public bool IsShareAvailable(SocialShareType type)
    {
        var settings = ResourceManager.GetSocialSettings();
        return !settings.DisableFBSharing && settings.GetSocialShareSettings(type) != null;
    }

    public void ShareNative(SocialShareType type, string id = "")
    {
        var shareParams = ResourceManager.GetSocialSettings().GetNativeShareParams(type, id);
        Application.OpenURL(shareParams.GetURI());
    }

    /// <summary>
    /// Logs in to Facebook first when needed; a failed login shares nothing.
    /// </summary>
    public void ShareWithLogin(SocialShareType type, string id)
    {
        if (FriendsPlatform.IsLoggedIn())
        {
            ShareNative(type, id);
            return;
        }
        Action<bool> onLogin = null;
        onLogin = success =>
        {
            FriendsPlatform.OnFbLogin -= onLogin;
            if (success)
            {
                ShareNative(type, id);
            }
        };
        FriendsPlatform.OnFbLogin += onLogin;
        FriendsPlatform.LoginToFbWithInternetChecking(FacebookSocialPlatform.FbLoginRewardedType.None, null);
    }
}
