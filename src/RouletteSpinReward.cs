/*
 * Reward that grants a free spin on the roulette with the given id. The UI prefab and analytics
 * names are built from that id; for example, the id daily gives RouletteSpin_daily and
 * roulette_daily.
 */
using UnityEngine;

public class RouletteSpinReward : BaseReward
{
  public string RouletteId { get; private set; }

  public RouletteSpinReward( string pRouletteId )
    : base( 0, RewardType.RouletteSpin )
  {
    RouletteId = pRouletteId;
  }

  public override string GetUIPrefabName()
  {
    return "RouletteSpin_" + RouletteId;
  }

  public override void ReceiveReward( RecieveRewardData recieveData = default( RecieveRewardData ) )
  {
    // The spin is added for this roulette id, passing along the receive data's type.
    MonoSingleton<GameController>.Instance.Roulette.AddFreeSpin( RouletteId, recieveData.type );
  }

  public override string GetAnalyticsName()
  {
    return string.Format( "roulette_{0}", RouletteId );
  }

  public override string GetFullAnalyticsName()
  {
    return GetAnalyticsName();
  }
}
