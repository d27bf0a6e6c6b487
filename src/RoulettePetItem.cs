/*
 * A roulette item asset for a pet. It loads its sprite from the Pets folder of the common
 * resources bundle by _animalId and creates a SimpleAnimalReward for that same id, which AnimalId
 * exposes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette Item/Pet")]
public class RoulettePetItem : RouletteItem
{
	public string AnimalId
	{
		get
		{
			return this._animalId;
		}
	}

	public override Sprite GetUIRouletteSprite()
    {
      return AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "Pets", _animalId);
    }

    public override BaseReward CreateChildReward()
    {
      return new SimpleAnimalReward(_animalId);
    }

	[Header("Animal:")]
	[SerializeField]
	private string _animalId;
}
