/*
 * Reward that adds its amount of one CrossCurrency resource to the saved game-resource data. The
 * lowercased enum member name is the UI prefab name, and with the prefix game_resource_ it is also
 * the analytics name.
 */
using System;
using Assets.Scripts.Core;

public class GameResourceReward : BaseReward
{
    private CrossCurrency _type;

    public GameResourceReward(CrossCurrency type, RewardType rewardType, int amount) : base(amount, rewardType)
    {
        _type = type;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        MonoSingleton<StorageController>.Instance.SavesData.GR.AddResources(_type, GetAmount());
    }

    public override string GetUIPrefabName()
    {
        return _type.ToString().ToLower();
    }

    public override string GetAnalyticsName()
    {
        return "game_resource_" + _type.ToString().ToLower();
    }
}
