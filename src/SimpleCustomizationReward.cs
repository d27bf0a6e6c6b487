/*
 * A reward of amount 1 that grants a building skin. It marks the skin Purchased, looking in
 * SkinOptions first and SkinProgress second, and applies it with TryUpdateCustomization;
 * DoPostAction repeats that apply step with the same lookup. Both receivability checks look only
 * at SkinOptions, so a skin that exists only in SkinProgress is never reported receivable, though
 * ReceiveReward still grants it.
 */
using UnityEngine;

public class SimpleCustomizationReward : BaseReward
{
    public string ObjectId { get; private set; }

    public string SkinId { get; private set; }

    public override bool IsReceivableFromDCh()
	{
		var building = GameController.Instance.Locations.GetBuildingByName(ObjectId);
		// The daily challenge requires a building that has left its default state.
		if (building == null || building.IsDefaultState())
			return false;

		if (!building.SkinOptions.ContainsKey(SkinId))
			return false;

		return !building.SkinOptions[SkinId].Purchased;
	}

	public override bool IsReceivableFromRoulette()
	{
		var building = GameController.Instance.Locations.GetBuildingByName(ObjectId);
		// The roulette instead requires a customizable building.
		if (building == null || !building.IsCustomizable())
			return false;

		if (!building.SkinOptions.ContainsKey(SkinId))
			return false;

		return !building.SkinOptions[SkinId].Purchased;
	}

	public SimpleCustomizationReward(string objectId, string skinId) : base(1, RewardType.BuildingCustomization)
	{
		ObjectId = objectId;
		SkinId = skinId;
	}

	public override string GetUIPrefabName()
    {
        throw new System.NotImplementedException();
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
    {
      var building = GameController.Instance.Locations.GetBuildingByName(ObjectId);
      // A missing building, or a null or empty SkinId, makes the reward do nothing.
      if(building != null && !string.IsNullOrEmpty(SkinId))
      {
          // When the id is in neither dictionary, nothing is marked or applied.
          if(building.SkinOptions.ContainsKey(SkinId))
          {
              building.SkinOptions[SkinId].Purchased = true;
              building.TryUpdateCustomization(building.SkinOptions[SkinId]);
          }
          else if(building.SkinProgress.ContainsKey(SkinId))
          {
              building.SkinProgress[SkinId].Purchased = true;
              building.TryUpdateCustomization(building.SkinProgress[SkinId]);
          }
      }
    }

    public override string GetAnalyticsName()
    {
        // For building "house" and skin "red" this gives "customization_house_red".
        return $"customization_{ObjectId}_{SkinId}";
    }

    public override void DoPostAction()
    {
        var building = GameController.Instance.Locations.GetBuildingByName(ObjectId);
        if(building != null)
        {
            // SkinOptions is checked before SkinProgress, as in ReceiveReward.
            if(building.SkinOptions.ContainsKey(SkinId))
                building.TryUpdateCustomization(building.SkinOptions[SkinId]);
            else if(building.SkinProgress.ContainsKey(SkinId))
                building.TryUpdateCustomization(building.SkinProgress[SkinId]);
        }
    }
}
