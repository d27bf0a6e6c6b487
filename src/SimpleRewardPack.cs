/*
 * Reward pack asset that builds a new reward for each RewardData entry, in list order, every time
 * GetRewards is called.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SimpleRewardPack")]
public class SimpleRewardPack : BaseRewardPack
{
    public List<RewardData> rewardsData;

    public override IEnumerable<BaseReward> GetRewards()
    {
        var result = new List<BaseReward>(rewardsData.Count);
        for (int i = 0; i < rewardsData.Count; i++)
        {
            result.Add(BaseReward.CreateRewardByRewardData(rewardsData[i]));
        }
        return result;
    }
}
