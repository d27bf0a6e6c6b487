/*
 * Pop-up that shows the coin reward for social login and, when it closes, also closes the
 * GameFUEDialog unless the close came from the login button. The escape key takes the same path as
 * the close button, which clears the pending login callback before closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UIFacebookloginPopUp : UIBaseWindow
{
    [SerializeField] private TMPro.TextMeshProUGUI _rewardMoneyLabel;
    private bool _closeFue = true;

    public override void OpenWindow()
    {
        base.OpenWindow();
        _rewardMoneyLabel.text = ResourceManager.GetGameSettings().facebook_login_reward_coins.ToString();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        ClickCloseButton();
    }

    public void FbLoginButtonAction()
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking(FacebookSocialPlatform.FbLoginRewardedType.RewardedCoins, null);
        // Cleared before CloseWindow runs so the override skips closing the FUE dialog while the
        // login goes ahead.
        _closeFue = false;
        CloseWindow();
    }

    public void ClickCloseButton()
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.ClearInternalFbCallBack();
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (_closeFue)
        {
			var gameFue = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("GameFUEDialog");
            if (gameFue != null)
            {
                gameFue.Close();
            }
        }
    }
}
