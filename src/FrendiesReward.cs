/*
 * Reward that adds its amount in frendies through the friendly currency getter; it uses the
 * FrendiesUI prefab and is reported to analytics as friendies.
 */
using UnityEngine;

public class FrendiesReward : BaseReward
{
    public FrendiesReward(int amount) : base(amount, RewardType.Frendies)
    {
    }

    public override string GetUIPrefabName()
    {
        return "FrendiesUI";
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        MonoSingleton<GameController>.Instance.CurrencyGetter.
            FindForFriendly().AddFrendies(GetAmount());
    }

    public override string GetAnalyticsName()
    {
        return "friendies";
    }
}
