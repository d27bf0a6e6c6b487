/*
 * Selects the first reward whose UI prefab name exactly equals the name set in the inspector, or
 * null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRouletteRewardElement : UIBaseRouletteRewardElement
{
    [SerializeField] private string _rewardName;

    public override BaseReward GetRewardFromRewardList(RewardsList rl)
    {
        return rl.Rewards.FirstOrDefault(x => _rewardName.Equals(x.GetUIPrefabName()));
    }
}
