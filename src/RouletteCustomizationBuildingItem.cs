/*
 * A roulette item asset for a building skin. It creates a SimpleCustomizationReward from its
 * building and skin ids and loads its sprite from the common resources bundle by _imageName.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette Item/Building Customization")]
public class RouletteCustomizationBuildingItem : RouletteItem
{
	[SerializeField]
	[Header("Building id:")]
	private string _buildingId;

	[SerializeField]
	private string _skinId;

	/// <summary>
	/// The sprite name is separate from the skin id and is used only for the roulette image.
	/// </summary>
	[SerializeField]
	private string _imageName;

	public override BaseReward CreateChildReward()
	{
		return new SimpleCustomizationReward(_buildingId, _skinId);
	}

	public override Sprite GetUIRouletteSprite()
	{
		return AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "Customization/Roulette", _imageName);
	}
}
