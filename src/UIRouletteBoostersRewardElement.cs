/*
 * Picks the first booster, infinite-lives or one-life-refill reward in a list, or null when none
 * is present.
 */
using System.Linq;

public class UIRouletteBoostersRewardElement : UIBaseRouletteRewardElement
{
    public override BaseReward GetRewardFromRewardList(RewardsList rl)
    {
        return rl.Rewards.FirstOrDefault(x => x is BoosterReward || x is InfiniteLivesReward || x is OneLiveRefillReward);
    }
}
