/*
 * Asset that turns an amount into a Match3BoosterReward with RewardType.Undefined and the radius
 * set in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ProductSource/Match3BoosterProductSource")]
public class Match3BoosterProductSource : ProductSource
{
    [SerializeField] private int _radius;
    public override BaseReward GetBaseReward(int amount)
    {
        return new Match3BoosterReward(_radius, RewardType.Undefined, amount);
    }
}
