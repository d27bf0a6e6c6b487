/*
 * Shows the daily bonus strip while the game window's bottom elements are hidden, and on close
 * plays the collected day's reward animations before restoring them. Opening loads the bonus data
 * and fills the container. Closing finds the cell for the last collected day, animates and applies
 * each of its rewards, then closes. The Closed state clears the container, so the next opening
 * rebuilds it.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System.Linq;
using DG.Tweening.Plugins.Core.PathCore;
using Assets.Scripts.Core;

/// <summary>
/// Daily Bonus ui window.
/// </summary>
[System.Obsolete]
public class UIDailyBonusWindow : UIBaseWindow
{
    public UIDailyBonusContainer container;
    public bool canTryShowInfinityLifesFUE = false;

    public override void OpenWindow()
    {
        base.OpenWindow();
        var uiGame = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        uiGame.HideBottomElements(UIAnimationMode.Default);

        // With no data, the window stays open with an empty container.
        var data = MonoSingleton<GameController>.Instance.DailyBonus.LoadBonusData();

        if (data != null)
        {
            container.UpdateContainer(data);
        }
    }

    public override void CloseWindow()
    {
        container.ScrollToCurrent();
        // Finds the cell with zero-based id counter minus 1, the day just collected. If it is
        // absent, the window closes without reward animations.
        var dailyBonusItem = container.GetAllItems().Values.FirstOrDefault(
            x => x.Origin.dayId == MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter - 1
        );
        if (dailyBonusItem == null)
        {
            ClosePopUp();
            return;
        }
        var rewards = dailyBonusItem.rewardsRoot.GetComponentsInChildren<UIRewardItem>();

        var isBoostersProvided = false;

        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i].rewardReference is BoosterReward)
            {
                isBoostersProvided = true;
            }

            // Each reward is animated and its post action is run in the same pass.
            MonoSingleton<GameController>.Instance.DailyBonus.PlayRewardAnimation(rewards[i]);
            rewards[i].rewardReference.DoPostAction();
        }

        // Without boosters the close waits 0.5 s; with any booster it closes at once.
        if (!isBoostersProvided)
            InvokeHelper.Invoke(()=>ClosePopUp(), 0.5f);
        else
        {
            ClosePopUp();
        }
    }

    private void ClosePopUp()
    {
        // Calls the base CloseWindow directly, skipping this class's override and its reward pass.
        base.CloseWindow();
        var uiGame = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        uiGame.ShowBottomElements();
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();

        if (CurrentState == UIBaseWindow.WindowState.Open)
        {
            MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_daily_bonus");
        }
        else if (CurrentState == UIBaseWindow.WindowState.Closed)
        {
            // Clearing matters because Add reuses elements by day id, and SetDayAndReward would
            // add a second set of reward icons to any reused cell.
            container.ClearAllItems();
        }
    }

    public void CheckForShowingFUEs(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.InfiniteLives:
                // Only sets the flag; nothing in this class reads or resets it.
                canTryShowInfinityLifesFUE = true;
                break;
            default:
                break;
        }
    }
}
