/*
 * Reward that unlocks a pet identified by its name. The pet entry is unlocked and tracked at once.
 * Creating its character, unlocking its default skin and queueing a RunZeroQuestsGameEvent are
 * handed to AddActionOnGardenLoadOrInvoke. The reward counts as receivable from daily challenges
 * and roulette only while no character with that name exists.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class AnimalReward : BaseReward
{
    public AnimalReward(string animalId) : base(1, RewardType.Animal)
    {
        AnimalId = animalId;
    }

    public string AnimalId { get; private set; }
    
    public override string GetUIPrefabName()
    {
        // No UI prefab name is given for this reward; callers receive an empty string.
        return string.Empty;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = new RecieveRewardData())
    {
        var pet = MonoSingleton<GameController>.Instance.MagicBox.GetPetAnimalByName(AnimalId);
        // An unknown name makes the reward do nothing, and no analytics event is sent.
        if (pet != null)
        {
            pet.Locked = false;
            MonoSingleton<AnalyticsController>.Instance.TrackChallangePetUnlocked(AnimalId);
            MonoSingleton<GameController>.Instance.AddActionOnGardenLoadOrInvoke(() =>
            {
                ApplyReward(pet);
            });
        }
    }

    public override bool IsReceivableFromDCh()
    {
        return MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(AnimalId) == null;
    }
	
    public override bool IsReceivableFromRoulette()
    {
        return MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(AnimalId) == null;
    }

    public override string GetAnalyticsName()
    {
        return $"animal_{AnimalId}";
    }

    public override SocialShareData GetSocialShareData()
    {
        return new SocialShareData(SocialShareType.PetUnlocked, AnimalId);
    }

    private void ApplyReward(AnimalCollectionElement pet)
    {
        MonoSingleton<GameController>.Instance.MyPets.UnlockPetAndCreateCharacter(pet, false);
        MonoSingleton<GameController>.Instance.MyPets.UnlockDefaultSkin(pet);

        // The magic box step is skipped when FueUtils.CheckFUEFlags holds for the current FUE step
        // against None and WonDc.
        if (!FueUtils.CheckFUEFlags(MonoSingleton<StorageController>.Instance.DCHistory.FUEStep, DailyChallengeSystem.FUEsStep.None, DailyChallengeSystem.FUEsStep.WonDc))
        {
            OpenMagicBox();
        }
        MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(new RunZeroQuestsGameEvent());
    }

    private void OpenMagicBox()
    {
	    Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
    }
}
