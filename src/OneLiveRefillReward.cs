/// <summary>
/// Reward that adds its amount of hearts through GameController.AddHearts; it reports oneliverefill
/// as its UI prefab name and life as its analytics name.
/// </summary>
public class OneLiveRefillReward : BaseReward
{
  public OneLiveRefillReward(int amount) : base(amount, RewardType.OneLiveRefill) { }

  public override string ToString() { return "OneLiveRefillReward"; }

  public override string GetUIPrefabName() { return "oneliverefill"; }

  public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
  {
    MonoSingleton<GameController>.Instance.AddHearts(GetAmount());
  }

  public override string GetAnalyticsName() { return "life"; }
}
