/*
 * Links pet collection elements to their scene characters and creates pet characters when pets are
 * unlocked. Entering GardenScene refreshes every animal from the magic box: each unlocked pet is
 * attached to the character of the same name, and open UI windows are told that its icon changed.
 * Before locations are applied, creation is deferred by caching a fake character. After that, the
 * character is created directly or through an AddCharacterAction, then linked and reported to
 * analytics.
 */
using Assets.Scripts.Actions;
using CharacterSystem;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PetsController : IGameUnit
{
	 /// <summary>
	 /// Holds the fake characters queued while locations are not yet applied.
	 /// </summary>
	 private List<FakeCharacter> _fakeCharacters = new List<FakeCharacter>();

	public void OnGameReset()
	{
	}

	public void OnGameStart()
	{
	}

	public void OnLevelChanged(string levelName)
	{
		if (levelName == "GardenScene")
		{
			RefreshPets();
		}
	}

	public void OnGameEvent(GameEventArgs args)
	{
	}

	public void RefreshPet(AnimalCollectionElement petAnimal)
	{
		if (petAnimal == null || string.IsNullOrEmpty(petAnimal.ElementName))
		{
			Debug.LogError("Fix pet, please!");
			return;
		}
		
		// This is a hard cast, so a non-pet character with the pet's name throws
		// InvalidCastException. A missing character gives null, and then nothing happens.
		PetCharacter characterByName =
			(PetCharacter) MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(petAnimal.ElementName);
		
		if (characterByName != null && !petAnimal.Locked)
		{
			characterByName.animalPet = petAnimal;
			characterByName.petsCont = this;
			
			UIMainController uIController = UIMainController.Instance;
			UIEventsPetArgs eventArgs = new UIEventsPetArgs();
			eventArgs.eventType = UIEventType.PetIconUpdated;
			eventArgs.petAnimal = petAnimal;
			
			// UI event with pet
			uIController.NotifyActiveWindows(eventArgs);
		}
	}

	public void RefreshPets()
	{
		foreach (AnimalCollectionElement petAnimal in MonoSingleton<GameController>.Instance.MagicBox.GetAnimals())
		{
			RefreshPet(petAnimal);
		}
	}

	public PetCharacter GetPetCharacter(AnimalCollectionElement pet)
	{
		return MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(pet.ElementName) as PetCharacter;
	}

	public void UnlockPetAndCreateCharacter(AnimalCollectionElement pet, bool fastCreate = false)
	{
		// Unlocking has to come first, because RefreshPet, which CreatePetCharacter reaches,
		// ignores locked pets.
		pet.Locked = false;
		CreatePetCharacter(pet, fastCreate);
	}

	public void CreatePetCharacter(AnimalCollectionElement pet, bool fastCreate = false)
	{
		if (MonoSingleton<GameController>.Instance.Locations == null ||
		    !MonoSingleton<GameController>.Instance.Locations.IsApplied)
		{
			// The deferred path returns before linking and analytics, so those run only for
			// characters created in the scene.
			FakeCharacter fakeCharacter = new FakeCharacter();
			fakeCharacter.CharacterName = pet.ElementName;
			fakeCharacter.Position = pet.StartPosition;
			fakeCharacter.Rotation = new Vector3(0f, 180f, 0f);
			fakeCharacter.IdleEnabled = true;
			_fakeCharacters.Add(fakeCharacter);
			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.AddCharactersInCache(fakeCharacter);
			return;
		}
		if (fastCreate)
		{
			// fastCreate places the character at once and caches it; a null result stops before
			// linking and analytics.
			CharacterSystem.BaseCharacter petCharacter = MonoSingleton<GameController>.Instance.Characters.CreateCharacterInScene(pet.ElementName, pet.StartPosition, new Vector3(0f, 180f, 0f), true);
			if (petCharacter == null)
			{
				return;
			}
			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.AddCharactersInCache(petCharacter);
		}
		else
		{
			// Otherwise the add-character action is started right away with AI on. If it has not
			// created the character yet, the lookup below returns null and linking is skipped.
			AddCharacterAction addCharacterAction = new AddCharacterAction();
			addCharacterAction.characterName = pet.ElementName;
			addCharacterAction.characterPosition = pet.StartPosition;
			addCharacterAction.AIEnabled = true;
			addCharacterAction.Start();
		}
		
		PetCharacter createdPet = GetPetCharacter(pet);
		if (createdPet != null)
		{
			createdPet.animalPet = pet;
			RefreshPet(pet);
		}
		
		MonoSingleton<AnalyticsController>.Instance.TrackChallangePetUsed(pet.ElementName);
	}

	public void TakePetReward(AnimalCollectionElement pet)
	{
		// Requires reliable server time; otherwise a lost-connection dialog opens and the method
		// returns.
		if (GameServer.Instance.GetServerTime().status != GameServerTimerStatus.Reliable)
		{
			ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.ActionRequireNetwork);
			return;
		}
	}

	public void UnlockDefaultSkin(AnimalCollectionElement pet)
	{
		AnimalSkinCollectionElement animalSkin = GetAnimalSkinByName(pet.ElementName);
		if (animalSkin != null && animalSkin.Locked)
		{
			animalSkin.Locked = false;
		}
	}

	private AnimalSkinCollectionElement GetAnimalSkinByName(string animalName)
	{
		Dictionary<string, AnimalSkinCollectionElement>.ValueCollection allSkins = MonoSingleton<GameController>.Instance.MagicBox.GetAllPetSkins();
		// The first skin whose name equals the animal's name is treated as its default skin.
		return allSkins.FirstOrDefault((x) => x.ElementName == animalName);
	}
	
	private UICharacterIconsContainer CharacterIconsContainer
	{
		get
		{
			return UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").characterIconsContainer;
		}
	}
}
