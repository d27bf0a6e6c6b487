/*
 * Fills the dialog's localized message with the login coin reward from the game settings; the
 * login button starts a coin-rewarded Facebook login and closes the dialog.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Asks to sign in with Facebook for the login coins.
/// </summary>
public class FacebookSignInDialog : BaseDialog
{
    [SerializeField]
    private TextMeshProUGUI _messageText;

    protected override void OnOpen(params object[] param)
    {
        _messageText.text = string.Format(Language.Get("FacebookSignIn.Text", "Facebook"), ResourceManager.GetGameSettings().facebook_login_reward_coins);
    }

    public void OnLoginButtonClick()
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking(FacebookSocialPlatform.FbLoginRewardedType.RewardedCoins);
        // The dialog closes as soon as the login call returns.
        Close();
    }
}
