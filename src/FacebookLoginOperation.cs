/*
 * Load step that resolves at once unless a Facebook login is required and the player is not logged
 * in. In that case it starts a login and resolves when the login callback fires, whatever its
 * result. As written, IsFbLoginRequired returns false, so Do resolves immediately.
 */
using Assets.Scripts.Core;

public class FacebookLoginOperation : GameLoadOperation
{
    public override void Do()
    {
        var isRequired = IsFbLoginRequired();
        
        if (isRequired && !MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += FbLoginCallBack;
            MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking(FacebookSocialPlatform.FbLoginRewardedType.None, null);
            return;
        }
        
        Resolve();
    }

    private bool IsFbLoginRequired()
    {
        return false;
    }

    private void FbLoginCallBack(bool succes)
    {
        // Unsubscribed before resolving, so a later login event does not call Resolve on this step
        // again.
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;

        Resolve();
    }
}
