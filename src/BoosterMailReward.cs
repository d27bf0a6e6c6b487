using System;
using System.Xml;

/// <summary>
/// Boosters a mail gives; the "booster" attribute names the booster's reward type, as BoosterSwap.
/// </summary>
public class BoosterMailReward : MailRewardBase
{
    public RewardType BoosterRewardType { get; private set; }

    /// <summary>
    /// False when the amount or the booster type is missing or unknown, so the reward is skipped.
    /// </summary>
    public override bool ReadXml(XmlReader reader)
    {
        if (!base.ReadXml(reader))
        {
            return false;
        }
        RewardType type;
        if (!Enum.TryParse(reader.GetAttribute("booster"), true, out type))
        {
            return false;
        }
        BoosterRewardType = type;
        return true;
    }

    public override BaseReward ConvertToStandartReward()
    {
        return BaseReward.CreateRewardByType(BoosterRewardType, Amount);
    }
}
