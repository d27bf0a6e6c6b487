/// <summary>
/// Reward that adds its amount of coins through the coins currency found by CurrencyGetter; its
/// coin value and received value both equal that amount.
/// </summary>
public class CoinsReward : BaseReward
{
  public CoinsReward(int amount) : base(amount, RewardType.Coins) { }

  public override string ToString() { return "CoinsReward"; }

  public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
  {
    var coins = MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins();
    // The second flag is false only for purchase-sourced rewards; a UI refresh is requested unless
    // dontRefreshUI is set.
    coins.AddCoins(_amount, !(recieveData.type==RewardSourceType.Purchase), recieveData.ignoreSave, !recieveData.dontRefreshUI);
  }

  public override string GetUIPrefabName() { return "coins"; }

  public override int GetCoinsValue() { return _amount; }

  public override int GetReceivedCoinsValue() { return _amount; }

  public override string GetAnalyticsName() { return "coins"; }
}
