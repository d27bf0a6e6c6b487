/*
 * Booster rewards: a single booster type with an amount, and a pack that grants a list of them. A
 * BoosterReward adds its amount of the booster through the game controller and prices itself from
 * the game settings.
 */
using System.Collections.Generic;

public class BoosterReward : BaseReward
{
    private BoosterType _boosterType;
    
  public BoosterReward(BoosterType boosterType, RewardType rewardType, int amount) :base (amount,rewardType)
  {
    _boosterType = boosterType;
  }

  public BoosterType GetBoosterType() { return _boosterType; }

  public override string ToString() { return "BoosterReward"; }

  public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
  {
    MonoSingleton<GameController>.Instance.AddBooster(_boosterType, _amount);
  }

  public override string GetUIPrefabName() { return _boosterType.ToString().ToLower(); }

  public override string GetUIPrefabNameSpecialOffers()
  {
      return $"booster_{_boosterType.ToString().ToLower()}";
  }

  /// <summary>
  /// Coin value is the amount times the booster's configured price, so 3 boosters priced 50 give
  /// 150.
  /// </summary>
  public override int GetCoinsValue() { return _amount * ResourceManager.GetGameSettings().GetBoosterPrice(_boosterType); }

  public override string GetUITextForFriendInvitation()
  {
      var str = base.GetUITextForFriendInvitation();
      // Appends x to the base text when it is non-empty, so a base of 3 becomes 3x; otherwise
      // returns an empty string.
      return !string.IsNullOrEmpty(str) ? $"{str}x" : string.Empty;
  }

  public override string GetAnalyticsName()
  {
    return $"booster_{_boosterType.ToString().ToLower()}";
  }
}

public class BoostsPackReward : BaseReward
{
    private List<BoosterReward> _boosterRewards;

    public BoostsPackReward(List<BoosterReward> list)
    {
        _boosterRewards = list;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = new RecieveRewardData())
    {
        // Each booster is received with default data; the pack's own recieveData is not passed on.
        _boosterRewards.ForEach(x =>
        {
            x.ReceiveReward();
        });
    }

    public override string GetUIPrefabName()
    {
        return "boostspack";
    }

    public override string GetAnalyticsName()
    {
        return null;
    }
}
