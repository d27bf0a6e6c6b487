/*
 * Builds the in-memory shop and garden catalogs from bundle settings assets and applies saved lock
 * state to them. ReadShopElementsData fills several dictionaries from UIShopData: every element by
 * Id, plus secondary indexes by element name or skin id. ApplyProgress then converts each saved
 * integer id to a catalog Id through SaveIdMappings and updates that element. Progress should
 * therefore be applied after the catalog is read, because unknown Ids are skipped. The lookups
 * return null for missing keys instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

public class MagicBoxController
{
	public enum UnlockItemsType
	{
		SkinsUnlock,
		PetsUnlock,
		GrowArea
	}

	/// <summary>
	/// Bit flags with the values 1, 2 and 4, so steps can be combined. All sets every bit.
	/// </summary>
	public enum FUEsShopStep
	{
		None = 0,
		FirstEnable = 1,
		OpenTab = 1 << 1,
		BuyElement = 1 << 2,
		All = int.MaxValue
	}


	/// <summary>
	/// Only CharacterSkin elements, keyed by SkinId. On a duplicate, the first one read is kept.
	/// </summary>
	private readonly Dictionary<string, AnimalSkinCollectionElement> _characterSkins = new Dictionary<string, AnimalSkinCollectionElement>();

	private Dictionary<int, string> _saveIdMappings;

	/// <summary>
	/// Holds both Pet and PetSkin elements keyed by SkinId, so each pet also appears as one of its
	/// own skins.
	/// </summary>
	private readonly Dictionary<string, AnimalSkinCollectionElement> _petSkins = new Dictionary<string, AnimalSkinCollectionElement>();

	private readonly Dictionary<string, AnimalCollectionElement> _animalShopElements = new Dictionary<string, AnimalCollectionElement>();

	/// <summary>
	/// Every element keyed by Id, where the first one read wins. The secondary indexes are filled
	/// only for elements that enter here.
	/// </summary>
	private readonly Dictionary<string, ShopElement> _shopElements = new Dictionary<string, ShopElement>();

	/// <summary>
	/// Elements with IsObject set, one per ElementName.
	/// </summary>
	private readonly Dictionary<string, ShopElement> _shopElementsObjects = new Dictionary<string, ShopElement>();

	private readonly Dictionary<string, PlantElement> _plantElements = new Dictionary<string, PlantElement>();

	/// <summary>
	/// Non-object elements grouped by ElementName, then by SkinId.
	/// </summary>
	private readonly Dictionary<string, Dictionary<string, ShopElement>> skinsDictionary = new Dictionary<string, Dictionary<string, ShopElement>>();

	private const string XML_NAME = "magicbox";

	/// <summary>
	/// Loaded lazily and cached. If the asset is missing it returns null and leaves the field
	/// empty, so the next access tries the load again.
	/// </summary>
	public Dictionary<int, string> SaveIdMappings
	{
		get
		{
			if (_saveIdMappings == null)
			{
				UIShopData bundleAssetByName = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<UIShopData>("settings", "UIShopData");
				if (bundleAssetByName == null)
				{
					Debug.LogError("UIShopData not found!");
					return null;
				}
				_saveIdMappings = bundleAssetByName.GetSaveIdMappings();
			}
			return _saveIdMappings;
		}
	}

	public void AddFUEShopFlag(FUEsShopStep step)
	{
	}

	/// <summary>
	/// Returns null rather than an empty sequence when there are no character skins, unlike
	/// GetAnimals.
	/// </summary>
	public IEnumerable<AnimalSkinCollectionElement> GetAllCharacterSkins()
	{
		if (_characterSkins.Count == 0)
		{
			return null;
		}
		return _characterSkins.Values;
	}

	public Dictionary<string, AnimalSkinCollectionElement>.ValueCollection GetAllPetSkins()
	{
		if (_petSkins.Count == 0)
		{
			return null;
		}
		return _petSkins.Values;
	}

	public Dictionary<string, AnimalCollectionElement>.ValueCollection GetAnimals()
	{
		return _animalShopElements.Values;
	}

	/// <summary>
	/// The filter is deferred, so it reads lock state at the time of enumeration, not at the time
	/// of the call.
	/// </summary>
	public IEnumerable<AnimalSkinCollectionElement> GetUnlockedSkins(string petName)
	{
		return GetAllPetSkins().Where((AnimalSkinCollectionElement x) => x.ElementName.Equals(petName) && !x.Locked);
	}

	public IEnumerable<ShopElement> GetAllShopElements()
	{
		return _shopElements.Values;
	}

	public Dictionary<string, ShopElement> GetAllShopElementsDict()
	{
		return _shopElements;
	}

	/// <summary>
	/// Each call builds a new list. Together with GetWardrobeLots it splits all shop elements by
	/// IsDress, with no overlap.
	/// </summary>
	public List<ShopElement> GetCollectionLots()
	{
		return _shopElements.Select((KeyValuePair<string, ShopElement> x) => x.Value).Where((ShopElement x) => !x.IsDress()).ToList();
	}

	public List<ShopElement> GetWardrobeLots()
	{
		return _shopElements.Select((KeyValuePair<string, ShopElement> x) => x.Value).Where((ShopElement x) => x.IsDress()).ToList();
	}

	public IEnumerable<PlantElement> GetAllPlantElements()
	{
		return _plantElements.Values;
	}

	public AnimalCollectionElement GetPetAnimalByName(string petName)
	{
		if (!_animalShopElements.ContainsKey(petName))
		{
			return null;
		}
		return _animalShopElements[petName];
	}

	public AnimalSkinCollectionElement GetCharacterSkinById(string skinId)
	{
		if (_characterSkins.Count == 0 || string.IsNullOrEmpty(skinId) || !_characterSkins.ContainsKey(skinId))
		{
			return null;
		}
		return _characterSkins[skinId];
	}

	public AnimalSkinCollectionElement GetPetSkinById(string skinId)
	{
		return (_petSkins.Count <= 0 || !_petSkins.ContainsKey(skinId)) ? null : _petSkins[skinId];
	}

	public ShopElement GetShopElementById(string shopElementId)
	{
		if (!_shopElements.ContainsKey(shopElementId))
		{
			return null;
		}
		return _shopElements[shopElementId];
	}

	public PlantElement GetPlantElementByName(string plantElementId)
	{
		if (!_plantElements.ContainsKey(plantElementId))
		{
			return null;
		}
		return _plantElements[plantElementId];
	}

	/// <summary>
	/// Reads the "magicbox" settings XML element by element and handles only the wardrope and
	/// petanimals sections. A missing asset or any exception is logged and returns false. The
	/// finally block closes the reader and stream on every path.
	/// </summary>
	public bool ReadXml()
	{
		TextAsset settingsXMLAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "magicbox");
		if (!settingsXMLAsset)
		{
			Debug.Log("Problem loading journal XML");
			return false;
		}
		MemoryStream input = new MemoryStream(settingsXMLAsset.bytes);
		XmlReader xmlReader = XmlReader.Create(input);
		try
		{
			xmlReader.MoveToContent();
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				switch (xmlReader.Name)
				{
				case "wardrope":
				{
					// The subtree reader confines ReadToFollowing to this element, so the search
					// cannot run on into later sections.
					XmlReader xmlReader3 = xmlReader.ReadSubtree();
					xmlReader3.MoveToContent();
					while (xmlReader3.ReadToFollowing("characterskin"))
					{
						CharacterSkin characterSkin = new CharacterSkin();
						characterSkin.Id = xmlReader3.GetAttribute("id");
						characterSkin.SpriteName = characterSkin.Id;
						characterSkin.ElementName = xmlReader3.GetAttribute("characterName");
					}
					break;
				}
				case "petanimals":
				{
					XmlReader xmlReader2 = xmlReader.ReadSubtree();
					xmlReader2.MoveToContent();
					while (xmlReader2.ReadToFollowing("pet"))
					{
						XmlReader xmlReader4 = xmlReader2.ReadSubtree();
						while (xmlReader4.Read())
						{
							if (xmlReader.NodeType != XmlNodeType.Element)
							{
								continue;
							}
							switch (xmlReader.Name)
							{
							case "petSkins":
							{
								XmlReader reader = xmlReader.ReadSubtree();
								ReadPetSkins(reader);
								break;
							}
							}
						}
					}
					break;
				}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
			return false;
		}
		finally
		{
			xmlReader.Close();
			input.Close();
		}
		return true;
	}

	/// <summary>
	/// Takes a reader already limited to one subtree and reads the skinId and elName attributes of
	/// each skin element in it.
	/// </summary>
	public void ReadPetSkins(XmlReader reader)
	{
		while (reader.ReadToFollowing("skin"))
		{
			string attribute = reader.GetAttribute("skinId");
			string attribute2 = reader.GetAttribute("elName");
			new CharacterSkin
			{
				Id = attribute,
				SpriteName = attribute,
				ElementName = attribute2
			};
		}
	}

	/// <summary>
	/// Only _shopElements is cleared. The other dictionaries keep earlier entries, and their
	/// ContainsKey guards stop a second read from throwing duplicate-key errors. An unhandled
	/// element type throws ArgumentOutOfRangeException partway through the list, which leaves the
	/// catalog partly filled.
	/// </summary>
	public void ReadShopElementsData()
	{
		UIShopData bundleAssetByName = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<UIShopData>("settings", "UIShopData");
		if (bundleAssetByName == null)
		{
			Debug.LogError("UIShopData not found!");
			return;
		}
		_shopElements.Clear();
		List<UIShopElementData> list = bundleAssetByName.AllElements();
		for (int i = 0; i < list.Count; i++)
		{
			UIShopElementData uIShopElementData = list[i];
			ShopElement shopElement2;
			switch (uIShopElementData.shopElementType)
			{
			case ShopElementType.Pet:
			{
				// A pet is registered twice: by ElementName as an animal, and by SkinId as a pet
				// skin.
				AnimalCollectionElement animalCollectionElement = new AnimalCollectionElement(uIShopElementData);
				if (!_animalShopElements.ContainsKey(animalCollectionElement.ElementName))
				{
					_animalShopElements.Add(animalCollectionElement.ElementName, animalCollectionElement);
				}
				if (!_petSkins.ContainsKey(animalCollectionElement.SkinId))
				{
					_petSkins.Add(animalCollectionElement.SkinId, animalCollectionElement);
				}
				shopElement2 = animalCollectionElement;
				break;
			}
			case ShopElementType.PetSkin:
			{
				AnimalSkinCollectionElement animalSkinCollectionElement = new AnimalSkinCollectionElement(uIShopElementData);
				if (!_petSkins.ContainsKey(animalSkinCollectionElement.SkinId))
				{
					_petSkins.Add(animalSkinCollectionElement.SkinId, animalSkinCollectionElement);
				}
				shopElement2 = animalSkinCollectionElement;
				break;
			}
			case ShopElementType.Building:
			{
				BuildingCollectionElement buildingCollectionElement = new BuildingCollectionElement(uIShopElementData);
				shopElement2 = buildingCollectionElement;
				break;
			}
			case ShopElementType.BuildingSkin:
			{
				BuildingSkinCollectionElement buildingSkinCollectionElement = new BuildingSkinCollectionElement(uIShopElementData);
				shopElement2 = buildingSkinCollectionElement;
				break;
			}
			case ShopElementType.CharacterSkin:
			{
				AnimalSkinCollectionElement animalSkinCollectionElement = new AnimalSkinCollectionElement(uIShopElementData);
				if (!_characterSkins.ContainsKey(animalSkinCollectionElement.SkinId))
				{
					_characterSkins.Add(animalSkinCollectionElement.SkinId, animalSkinCollectionElement);
				}
				shopElement2 = animalSkinCollectionElement;
				break;
			}
			default:
				throw new ArgumentOutOfRangeException();
			}
			// An element whose Id is already present is dropped entirely, including from the
			// object and skin indexes.
			if (!_shopElements.ContainsKey(shopElement2.Id))
			{
				_shopElements.Add(shopElement2.Id, shopElement2);
				string elementName = shopElement2.ElementName;
				if (shopElement2.IsObject)
				{
					if (!_shopElementsObjects.ContainsKey(elementName))
					{
						_shopElementsObjects.Add(elementName, shopElement2);
					}
				}
				else
				{
					if (!skinsDictionary.ContainsKey(elementName))
					{
						skinsDictionary.Add(elementName, new Dictionary<string, ShopElement>());
					}
					if (!skinsDictionary[elementName].ContainsKey(shopElement2.SkinId))
					{
						skinsDictionary[elementName].Add(shopElement2.SkinId, shopElement2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside the Production environment, every plant's timeBetweenPour is set to 20, whatever the
	/// data says. On a duplicate Id, the first plant is kept.
	/// </summary>
	public void ReadPlantElementsData()
	{
		MyGardenPlantsData bundleAssetByName = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<MyGardenPlantsData>("settings", "MyGardenPlantsData", false);
		if (bundleAssetByName == null)
		{
			Debug.LogError("MyGardenPlantsData not found!");
			return;
		}
		_plantElements.Clear();
		for (int i = 0; i < bundleAssetByName.plants.Count; i++)
		{
			PlantElement plantElement = new PlantElement();
			PlantElementData plantElementData = bundleAssetByName.plants[i];
			plantElement.Id = plantElementData.id;
			plantElement.ElementName = plantElementData.elementName;
			plantElement.SpriteName = plantElementData.spriteName;
			plantElement.pourCount = plantElementData.pourCount;
			plantElement.pourStep = plantElementData.pourStep;
			if (ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production)
			{
				plantElement.timeBetweenPour = plantElementData.timeBetweenWatering;
			}
			else
			{
				plantElement.timeBetweenPour = 20;
			}
			plantElement.rewardCount = plantElementData.reward;
			plantElement.questToStartId = plantElementData.questToStartId;
			if (!_plantElements.ContainsKey(plantElement.Id))
			{
				_plantElements.Add(plantElement.Id, plantElement);
			}
		}
	}

	/// <summary>
	/// For each saved item, a missing mapping is logged and skipped, and a mapped Id that is not in
	/// the catalog is skipped silently. Locked is set before ChangeLockedObjectStatus so the hook
	/// sees the new value. The UI gets one MagicBoxUpdated event after the loop, even if nothing
	/// changed.
	/// </summary>
	public void ApplyProgress()
	{
		CollectionBlock collectionBlock = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.CollectionBlock;
		foreach (CollectionItemSave item in collectionBlock.CollectionItemSave)
		{
			if (!SaveIdMappings.ContainsKey(item.SaveId))
			{
				Debug.LogError("should always contain a key mapping in xml");
				continue;
			}
			string text = SaveIdMappings[item.SaveId];
			if (!_shopElements.ContainsKey(text))
			{
				continue;
			}
			ShopElement shopElement = _shopElements[text];
			shopElement.Locked = item.Locked;
			shopElement.ChangeLockedObjectStatus();
			if (shopElement.shopElementType == ShopElementType.Pet)
			{
				// An unlocked pet with no cached character gets one created now.
				bool flag = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IsCharacterInCacheByName(shopElement.Id);
				if (!shopElement.Locked && !flag)
				{
					CreateCharacter(shopElement.Id);
				}
			}
			// The pet-skin copy also takes Available, but only when the mapped Id is also a key in
			// _petSkins.
			if (shopElement.shopElementType == ShopElementType.PetSkin && _petSkins.ContainsKey(text))
			{
				_petSkins[text].Available = item.IsAvailable;
				_petSkins[text].Locked = item.Locked;
			}
			// The "Alice0" character skin is forced available and unlocked, whatever the save
			// says.
			if (shopElement.shopElementType == ShopElementType.CharacterSkin && "Alice0".Equals(shopElement.SkinId))
			{
				_characterSkins[shopElement.SkinId].Available = true;
				_characterSkins[shopElement.SkinId].Locked = false;
			}
		}
		UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
		{
			eventType = UIEventType.MagicBoxUpdated
		});
	}

	/// <summary>
	/// Looks the pet up by ElementName using the element's Id and does nothing when no animal
	/// matches.
	/// </summary>
	private void CreateCharacter(string id)
	{
		AnimalCollectionElement petAnimalByName = GetPetAnimalByName(id);
		if (petAnimalByName != null)
		{
			MonoSingleton<GameController>.Instance.MyPets.UnlockPetAndCreateCharacter(petAnimalByName);
		}
	}

	/// <summary>
	/// Checks in order and stops at the first hit: any unlocked character skin other than "Alice0",
	/// then any unlocked pet, then any active plantation.
	/// </summary>
	public bool IsShowMagixBoxButton()
	{
		foreach (KeyValuePair<string, AnimalSkinCollectionElement> characterSkin in _characterSkins)
		{
			if ("Alice0".Equals(characterSkin.Key) || characterSkin.Value.Locked)
			{
				continue;
			}
			return true;
		}
		foreach (KeyValuePair<string, AnimalCollectionElement> animalShopElement in _animalShopElements)
		{
			if (!animalShopElement.Value.Locked)
			{
				return true;
			}
		}
		if (MonoSingleton<GameController>.Instance.Plantation.CheckIfOnePlantationActive())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear scan that returns the first element matching both name and skin. The match is cast
	/// directly, so it must be a BuildingCollectionElementBase.
	/// </summary>
	public BuildingCollectionElementBase GetShopElementForBuildingSkin(string buildingName, string skinName)
	{
		foreach (ShopElement value in _shopElements.Values)
		{
			if (value.ElementName == buildingName && value.SkinId == skinName)
			{
				return (BuildingCollectionElementBase)value;
			}
		}
		return null;
	}

	public ShopElement GetObjectLotByName(string elementName)
	{
		if (_shopElementsObjects.ContainsKey(elementName))
		{
			return _shopElementsObjects[elementName];
		}
		return null;
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by callers change the controller's index.
	/// </summary>
	public Dictionary<string, Dictionary<string, ShopElement>> GetAllSkinsDictionary()
	{
		return skinsDictionary;
	}
}
