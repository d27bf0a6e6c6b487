/*
 * Asset that turns an amount into a Match3IceboxReward with RewardType.Undefined.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ProductSource/Match3IcecreamBoxProductSource")]
public class Match3IcecreamBoxProductSource : ProductSource
{
    public override BaseReward GetBaseReward(int amount)
    {
        return new Match3IceboxReward(amount, RewardType.Undefined);
    }
}
