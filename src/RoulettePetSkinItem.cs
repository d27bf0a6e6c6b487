/*
 * A roulette item asset for a pet skin. Its sprite comes from CharacterSkins by the skin id, and
 * it creates a PetSkinReward from the pet name and skin id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette Item/Pet Skin")]
public class RoulettePetSkinItem : RouletteItem
{
	public override Sprite GetUIRouletteSprite()
    {
      return AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "CharacterSkins", _skinId);
    }

    public override BaseReward CreateChildReward()
    {
      return new PetSkinReward(_petName, _skinId);
    }

	[Header("Skin:")]
	[SerializeField]
	private string _petName;

	[SerializeField]
	private string _skinId;
}
