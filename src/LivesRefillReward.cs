/*
 * Reward that refills the player's hearts through GameController.
 */
using UnityEngine;

public class LivesRefillReward : BaseReward
{
    public LivesRefillReward(int amount) : base(amount, RewardType.LivesRefill)
    { }

    public override string ToString()
    {
        return "LivesRefillReward";
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        MonoSingleton<GameController>.Instance.RefillHearts();
    }

    public override string GetUIPrefabName()
    {
        return "lives_refill";
    }

    public override string GetAnalyticsName()
    {
        return "lives_refill";
    }
}
