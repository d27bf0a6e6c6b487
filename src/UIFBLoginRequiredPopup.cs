/*
 * Closes itself, then starts a Facebook login only if the player is not logged in. Players who
 * have never logged in get the sign-in dialog; the others log in directly with an internet check.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class UIFBLoginRequiredPopup : UISimplePopupWindow
{
    public void OnFBLoginButtonClick()
    {
        CloseWindow();
        if (!MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.EverLoginToFacebook)
            {
                ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FacebookSignInDialog");
            }
            else
            {
                MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking();
            }
        }
    }
}
