/*
 * Match-3 reward that adds its whole amount as extra moves to the current session in one call. It
 * is displayed as +amount and named match3_moves for both UI and analytics.
 */
using Match3Engine;

public class Match3MovesReward : BaseReward
{
    public Match3MovesReward(int amount, RewardType rewardType) : base(amount, rewardType)
    {
    }

    public override string GetAnalyticsName()
    {
        return "match3_moves";
    }

    public override string GetUIPrefabName()
    {
        return "match3_moves";
    }

    public override string GetUIText()
    {
        return string.Format("+{0}", this._amount);
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        SessionAssistant.logic.AddExtraMoves(this._amount);
    }
}
