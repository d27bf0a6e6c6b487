/*
 * Coin reward whose value is drawn at random between limits read from XML; the amount given to the
 * constructor is not used when granting. The value drawn is kept so GetReceivedCoinsValue can
 * report it.
 */
using System;
using System.Xml;
using UnityEngine;

public class RandomCoinsReward : BaseReward
{
    private int _minCoins;
    private int _maxCoins;
    private int _lastCoinsReceived;

    public RandomCoinsReward(int amount) : base(amount, RewardType.RandomCoins)
    {
    }

    public override string ToString()
    {
        return "RandomCoinsReward";
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        // Integer Random.Range excludes its upper bound, so adding 1 makes maxcoins reachable:
        // limits 10 and 20 give 10 to 20.
        var value = UnityEngine.Random.Range(_minCoins, _maxCoins + 1);

        MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().AddCoins(value, false, false, true);

        // GetReceivedCoinsValue returns this value, which stays 0 until the first receipt.
        _lastCoinsReceived = value;
    }

    public override bool ReadAdditionalParamsFromXml(XmlReader subtree)
    {
        // A missing attribute reads as null, and Convert.ToInt32 turns null into 0.
        _minCoins = Convert.ToInt32(subtree.GetAttribute("mincoins"));
        _maxCoins = Convert.ToInt32(subtree.GetAttribute("maxcoins"));

        return base.ReadAdditionalParamsFromXml(subtree);
    }

    public override int GetReceivedCoinsValue()
    {
        return _lastCoinsReceived;
    }

    public override string GetUIPrefabName()
    {
        return "coins";
    }

    public override string GetAnalyticsName()
    {
        return "coins";
    }
}
