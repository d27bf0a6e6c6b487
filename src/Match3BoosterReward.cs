/*
 * Match-3 reward that turns random chips into powerups of the stored radius when received, one
 * replacement per unit of amount.
 */
using Match3Engine;

public class Match3BoosterReward : BaseReward
{
    private int _radius;

    public Match3BoosterReward(int radius, RewardType rewardType, int amount) : base(amount, rewardType)
    {
        _radius = radius;
    }

    public override string GetAnalyticsName()
    {
        return string.Format("match3_radius_{0}", _radius);
    }
    
    public override string GetUIPrefabName()
    {
        return string.Format("match3_radius_{0}", _radius);
    }
    
    public override string GetUIText()
    {
        return string.Format("+{0}", this._amount);
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        // An amount of zero or less places no powerups.
        for (int i = 0; i < this._amount; i++)
        {
            MonoSingleton<FieldAssistant>.Instance
                .ReplaceRandomChipToPowerup(_radius, SessionAssistant.logic.RandomSlotForBombCondition, true);
        }
    }
}
