/*
 * Asset that turns an amount into a Match3MovesReward with RewardType.Undefined.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ProductSource/Match3MovesProductSource")]
public class Match3MovesProductSource : ProductSource
{
    public override BaseReward GetBaseReward(int amount)
    {
        return new Match3MovesReward(amount, RewardType.Undefined);
    }
}
