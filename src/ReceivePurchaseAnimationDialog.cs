using System.Linq;
using UnityEngine;

/// <summary>
/// Flies a purchase's rewards (opened with its RewardsList) to their counters, and closes once the
/// last has landed.
/// </summary>
public class ReceivePurchaseAnimationDialog : BaseDialog
{
    protected override void OnOpen(params object[] param)
    {
        var rewardAnim = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation;
        // Only rewards with a flight of their own call back.
        var flying = ((RewardsList)param[0]).Rewards.Where(x => rewardAnim.GetFlyAnimByType(x.GetRewardType()) != null).ToList();
        int left = flying.Count;
        if (left == 0)
        {
            Close();
            return;
        }

        foreach (var reward in flying)
        {
            rewardAnim.PlayRewardAnimation(reward, (RectTransform)transform, () =>
            {
                left--;
                if (left == 0)
                {
                    Close();
                }
            });
        }
    }
}
