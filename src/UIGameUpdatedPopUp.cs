/*
 * Thanks the player for updating the game and grants the configured coin reward once per opening.
 * It animates the coins and closes when the animation ends.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UIGameUpdatedPopUp : UIBaseWindow {
    public TextMeshProUGUI rewardCoins;

    [SerializeField] private GameObject _coinImageGO;

    [SerializeField] private RectTransform _startPointOfCoinAnim;

    private bool _canClickButRew;

    public override void OpenWindow() {
        base.OpenWindow();
        int rewardForUpdateGame = ResourceManager.GetGameSettings().rewardForUpdateGame;
        bool isReward = rewardForUpdateGame > 0;
        // Without a positive reward, the button reads "Ok" and the coin image is hidden.
        rewardCoins.text = !isReward ? "Ok" : rewardForUpdateGame.ToString();
        _coinImageGO.SetActive(isReward);
        _canClickButRew = true;
    }

    /// <summary>
    /// Pressing Escape claims the reward instead of closing directly.
    /// </summary>
    public override void TryCloseWindowByEscapeButton() {
        GetRewardForUpdateGame();
    }

    public void GetRewardForUpdateGame() {
        if (_canClickButRew) {
            _canClickButRew = false;
            int rewardForUpdateGame = ResourceManager.GetGameSettings().rewardForUpdateGame;
            // Clears the progress flag and adds the coins even when the amount is zero; analytics
            // records only positive amounts.
            GameController.Instance.GetProgress().GetRewardForUpdate = false;
            GameController.Instance.CurrencyGetter.FindForCoins().AddCoins(rewardForUpdateGame, false, false, true);
            if (MonoSingleton<AnalyticsController>.HasInstance && rewardForUpdateGame > 0) {
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsEarned(rewardForUpdateGame, "reward_for_update", "location");
            }
            var reward = new CoinsReward(rewardForUpdateGame);
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation
                .PlayRewardAnimation(reward, _startPointOfCoinAnim, CloseWindow);
        }
    }
}
