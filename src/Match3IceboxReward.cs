/*
 * Match-3 reward, shown and reported as match3_icebox, that replaces one random chip with a
 * rainbow per unit of amount when received. It picks slots with the session logic's rainbow slot
 * condition.
 */
using Match3Engine;

public class Match3IceboxReward : BaseReward
{
    public Match3IceboxReward(int amount, RewardType rewardType) : base(amount, rewardType)
    {
    }

    public override string GetAnalyticsName()
    {
        return "match3_icebox";
    }

    public override string GetUIPrefabName()
    {
        return "match3_icebox";
    }

    public override string GetUIText()
    {
        return string.Format("+{0}", this._amount);
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        for (int i = 0; i < this._amount; i++)
        {
            MonoSingleton<FieldAssistant>.Instance
                .ReplaceRandomChipToRainbow(SessionAssistant.logic.RandomSlotForRainbowCondition);
        }
    }
}
