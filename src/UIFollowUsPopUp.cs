/*
 * Pop-up that shows a follow reward read from game settings. On confirm it grants the coins, marks
 * the action in saved progress, opens the page in a new tab and shows the reward dialog.
 */
using System;
using TMPro;
using UnityEngine;

[Obsolete]
public class UIFollowUsPopUp : UIBaseWindow
{
    [SerializeField] private TMP_Text _rewardLabel;
    private int _rewardCoins;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Cached at open so that the click grants exactly the amount shown.
        _rewardCoins = ResourceManager.GetGameSettings().follow_us_reward_value;
        _rewardLabel.text = _rewardCoins.ToString();
    }

    public void ActionButtonOkClick()
    {
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.EverClickFollowUs = true;
        MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().AddCoins(_rewardCoins, false, false, true);
        AppUtils.OpenLinkInNewTab("https://www.facebook.com/ExampleGamePage/", true);
		ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog", null, UIRewardType.Coins, _rewardCoins, 0);
        CloseWindow();
        // Analytics is optional here, and a zero or negative reward is not tracked.
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            if (_rewardCoins > 0)
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsEarned(_rewardCoins, "follow_us", "location");
        }
    }
}
