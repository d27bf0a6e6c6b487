using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;

/// <summary>
/// The daily bonus calendar, opened in the queue once the day's bonus is granted. Collect flies the
/// day's rewards to their counters and closes.
/// </summary>
public class DailyBonusDialog : BaseDialog
{
    [SerializeField] private UIDailyBonusContainer container;

    protected override void OnOpen(params object[] param)
    {
        var data = MonoSingleton<GameController>.Instance.DailyBonus.LoadBonusData();
        if (data != null)
        {
            container.UpdateContainer(data);
        }
    }

    public void OnCollectButtonClick()
    {
        container.ScrollToCurrent();
        // The cell of the day just collected: zero-based id counter minus 1.
        var dailyBonusItem = container.GetAllItems().Values.FirstOrDefault(
            x => x.Origin.dayId == MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter - 1
        );
        foreach (var reward in dailyBonusItem.rewardsRoot.GetComponentsInChildren<UIRewardItem>())
        {
            MonoSingleton<GameController>.Instance.DailyBonus.PlayRewardAnimation(reward);
            reward.rewardReference.DoPostAction();
        }

        OnAcceptButtonClick();
    }
}
