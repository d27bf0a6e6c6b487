/*
 * A reward that unlocks a pet skin in MagicBox and applies it to the pet character when that
 * character exists. The roulette offers it only when the pet character exists and the skin is
 * found and still locked.
 */
using UnityEngine;

public class PetSkinReward : BaseReward
{
    private string _petName;

    private string _skinId;

    public PetSkinReward(string petName, string skinId) : base(1, RewardType.PetSkin)
    {
      _petName = petName;
      _skinId = skinId;
    }

    public override string GetUIPrefabName()
    {
      throw new System.NotImplementedException();
    }

	public override bool IsReceivableFromRoulette()
    {
			var character = GameController.Instance.Characters.GetCharacterByName(_petName);
			if(character == null)
				return false;

			var skin = GameController.Instance.MagicBox.GetPetSkinById(_skinId);
			// A skin that is already unlocked, or an unknown skin id, makes this reward not
			// receivable.
			return skin != null && skin.Locked;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
    {
      var animalSkinCollectionElement = GameController.Instance.MagicBox.GetPetSkinById(_skinId);
      if(animalSkinCollectionElement != null)
			{
				// The unlock happens even when the pet character is missing.
				animalSkinCollectionElement.Locked = false;
				// The skin is applied only when the pet character exists.
				var character = GameController.Instance.Characters.GetCharacterByName(_petName);
				if(character != null)
					character.SetCharacterSkin(_skinId);
			}
    }

    public override string GetAnalyticsName()
    {
        // For pet "cat" and skin "blue" this gives "pet_skin_cat_blue".
        return $"pet_skin_{_petName}_{_skinId}";
    }
}
