/// <summary>
/// Reward that grants keys through the game's currency getter.
/// </summary>
public class KeysReward : BaseReward
{
	public KeysReward(int amount) : base(amount, RewardType.Keys)
	{
	}

    public override string GetUIPrefabName()
	{
		return "keys";
	}

	/// <summary>
	/// Adds GetAmount() keys. The UI refresh flag is the inverse of dontRefreshUI, and ignoreSave
	/// is passed as it is.
	/// </summary>
	public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
	{
		MonoSingleton<GameController>.Instance.CurrencyGetter.FindForKeys().AddKeys(GetAmount(), recieveData.ignoreSave, !recieveData.dontRefreshUI);
	}

    public override string GetAnalyticsName()
    {
        return "keys";
    }
}
