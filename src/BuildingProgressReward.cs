/*
 * A reward of amount 1 that asks Locations to progress the building named by ObjectId to SkinId.
 * The roulette offers it only while that building exists.
 */
using UnityEngine;

public class BuildingProgressReward : BaseReward
{
	public string ObjectId { get; private set; }
	public string SkinId { get; private set; }
	public BuildingProgressReward(string objectId, string skinId) : base(1, RewardType.BuildingProgress)
	{
		ObjectId = objectId;
		SkinId = skinId;
	}

	public override bool IsReceivableFromRoulette()
	{
		var building = GameController.Instance.Locations.GetBuildingByName(ObjectId);
		return building != null;
	}

	public override string GetUIPrefabName()
    {
        throw new System.NotImplementedException();
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
    {
      // No existence check is made here; the building lookup happens only in
      // IsReceivableFromRoulette.
      GameController.Instance.Locations.ProgressBuilding(ObjectId, SkinId);
    }

    public override string GetAnalyticsName()
    {
        // For ObjectId "house" and SkinId "red" this gives "building_progress_house_red".
        return $"building_progress_{ObjectId}_{SkinId}";
    }
}
