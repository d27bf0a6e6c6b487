/*
 * A reward of amount 1 that unlocks a pet by name. It marks the pet unlocked, tracks the unlock,
 * and has MyPets create its character and unlock its default skin.
 */
using UnityEngine;

public class SimpleAnimalReward : BaseReward
{
    public string AnimalId { get; private set; }
    
    public SimpleAnimalReward(string animalId) : base(1, RewardType.Animal)
    {
        AnimalId = animalId;
    }

    public override string GetUIPrefabName()
    {
        throw new System.NotImplementedException();
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
    {
      var petAnimalByName = GameController.Instance.MagicBox.GetPetAnimalByName(AnimalId);
			// An unknown animal id makes the reward do nothing.
			if(petAnimalByName != null)
			{
				petAnimalByName.Locked = false;
				AnalyticsController.Instance.TrackChallangePetUnlocked(AnimalId);
				GameController.Instance.MyPets.UnlockPetAndCreateCharacter(petAnimalByName, false);
				GameController.Instance.MyPets.UnlockDefaultSkin(petAnimalByName);
			}
    }

	/// <summary>
	/// Both the daily-challenge and roulette checks allow this reward only while no character with
	/// this id exists yet.
	/// </summary>
	public override bool IsReceivableFromDCh()
	{
		return GameController.Instance.Characters.GetCharacterByName(AnimalId) ==  null;
	}

	public override bool IsReceivableFromRoulette()
	{
		return GameController.Instance.Characters.GetCharacterByName(AnimalId) ==  null;
	}

	public override string GetAnalyticsName()
    {
        return $"animal_{AnimalId}";
    }

	public override SocialShareData GetSocialShareData()
	{
		// Sharing reports the unlocked pet's id.
		return new SocialShareData(SocialShareType.PetUnlocked, AnimalId);
	}
}
