/*
 * A roulette item asset for building progress. It creates a BuildingProgressReward from the
 * building and skin ids and loads a separately named sprite from Customization/Roulette in the
 * common resources bundle.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette Item/Building Progress")]
public class RouletteProgressBuildingItem : RouletteItem
{
	[SerializeField]
	[Header("Building id:")]
	private string _buildingId;

	[SerializeField]
	private string _skinId;

	[SerializeField]
	private string _imageName;

	public override BaseReward CreateChildReward()
	{
		return new BuildingProgressReward(_buildingId, _skinId);
	}

	public override Sprite GetUIRouletteSprite()
	{
		return AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "Customization/Roulette", _imageName);
	}
}
