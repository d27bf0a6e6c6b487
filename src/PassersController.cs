/*
 * Spawns passer characters at named waypoints from a database asset and keeps them cycling.
 * Initialize resets all tracking, pools the free spawn points per zone and schedules each entry
 * after a random delay. Each spawn takes a random free point in its zone. When a passer is
 * removed, its point goes back to the pool and the passer is rescheduled; once nothing is out and
 * no callback is pending, the system restarts instead.
 */
using System;
using System.Collections.Generic;
using Passers;
using UnityEngine;

public class PassersController : MonoSingleton<PassersController>
{
	private PassersDataBase _passersDataBase;

	private Dictionary<string, CharacterSystem.BaseCharacter> _outsideCharacters = new Dictionary<string, CharacterSystem.BaseCharacter>();

	/// <summary>
	/// Zone to the names of the spawn points currently free there.
	/// </summary>
	private Dictionary<WaypointsZone, List<string>> _spamPoints = new Dictionary<WaypointsZone, List<string>>();

	/// <summary>
	/// Character name to the spawn point it took, so that removal can hand the point back.
	/// </summary>
	private Dictionary<string, string> _unavailablePoints = new Dictionary<string, string>();

	/// <summary>
	/// Count of scheduled spawn callbacks that have not yet run; zero with no passers out means the
	/// system is idle.
	/// </summary>
	private int _invokeSpamChars;

	/// <summary>
	/// While true, scheduled spawns are skipped and removals don't reschedule.
	/// </summary>
	private bool _questIsRunning;

	protected override void Init()
	{
		base.Init();
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public void Initialize()
	{
		if (!(MonoSingleton<AssetBundlesLoader>.Instance == null))
		{
			MonoSingleton<PassersController>._instance = MonoSingleton<PassersController>.CreateInstance(createAnew: false);
			_questIsRunning = false;
			_outsideCharacters.Clear();
			_spamPoints.Clear();
			_unavailablePoints.Clear();
			// The database is fetched from the settings bundle once and reused on later restarts.
			if (_passersDataBase == null)
			{
				_passersDataBase = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<PassersDataBase>("settings", "PassersDataBase");
			}
			SpamCharacters();
		}
	}

	private void SpamCharacters()
	{
		// Spawns only when the pass system is on in game settings and the database asset exists.
		if (ResourceManager.GetGameSettings().activatePassSystem && (bool)_passersDataBase)
		{
			SpawnCharactersWithDelay();
		}
	}

	public void OnRemoveOutsideCharacter(CharacterSystem.BaseCharacter character)
	{
		if (_spamPoints.ContainsKey(character.MovementController.Zone) && _unavailablePoints.ContainsKey(character.characterName))
		{
			if (!_spamPoints[character.MovementController.Zone].Contains(_unavailablePoints[character.characterName]))
			{
				_spamPoints[character.MovementController.Zone].Add(_unavailablePoints[character.characterName]);
			}
			_unavailablePoints.Remove(character.characterName);
		}
		if (_outsideCharacters.ContainsKey(character.characterName))
		{
			_outsideCharacters.Remove(character.characterName);
		}
		if (!_questIsRunning)
		{
			// With no passers out and no callback pending, everything restarts; otherwise this
			// character is rescheduled.
			if (_outsideCharacters.Count < 1 && _invokeSpamChars == 0)
			{
				Initialize();
			}
			else
			{
				SpawnCharacterWithDelay(character.characterName);
			}
		}
	}

	private void SpawnCharacter(PassersData data)
	{
		// Decremented before any early return, so every scheduled call is counted off even when it
		// spawns nothing.
		_invokeSpamChars--;
		if (_questIsRunning || _spamPoints[data.zoneOfPoints].Count == 0)
		{
			return;
		}
		int index = UnityEngine.Random.Range(0, _spamPoints[data.zoneOfPoints].Count);
		string positionName = _spamPoints[data.zoneOfPoints][index];
		// Index of the chosen point in the character's spawn list, or -1 if no entry has that
		// name.
		data.spamPointIndex = data.spawnCollection.Collection.FindIndex((PassersData.SpawnData x) => x.name == positionName);
		_spamPoints[data.zoneOfPoints].RemoveAt(index);
		Vector3 namedPoint = MonoSingleton<GameController>.Instance.WayPoints.WaypointSystem.GetNamedPoint(data.zoneOfPoints, positionName);
		if (!_unavailablePoints.ContainsKey(data.characterName) && !_unavailablePoints.ContainsValue(positionName))
		{
			_unavailablePoints.Add(data.characterName, positionName);
		}
		CharacterSystem.BaseCharacter baseCharacter = MonoSingleton<GameController>.Instance.Characters.CreateCharacterInScene(data.characterName, namedPoint, Vector3.zero, true);
		if (!(baseCharacter == null))
		{
			baseCharacter.CharacterAI.isOutsideCharacter = true;
			baseCharacter.CharacterAI.PasserData = data;
			SetSpecificSettings(baseCharacter);
			if (!_outsideCharacters.ContainsKey(baseCharacter.characterName))
			{
				_outsideCharacters.Add(baseCharacter.characterName, baseCharacter);
			}
		}
	}

	private void SpawnCharacterWithDelay(string characterName)
	{
		PassersData data = _passersDataBase.data.Collection.Find((PassersData x) => x.characterName == characterName);
		if (!_outsideCharacters.ContainsKey(characterName))
		{
			_invokeSpamChars++;
			// The delay is a random value from a randomly chosen entry of the character's delays.
			// A character already out is not scheduled.
			InvokeHelper.Invoke(delegate
			{
				SpawnCharacter(data);
			}, data.delays[UnityEngine.Random.Range(0, data.delays.Count)].GetRandom());
		}
	}

	private void SpawnCharactersWithDelay()
	{
		int count = _passersDataBase.data.Collection.Count;
		for (int i = 0; i < count; i++)
		{
			WaypointsZone zoneOfPoints = _passersDataBase.data.Collection[i].zoneOfPoints;
			if (!_spamPoints.ContainsKey(zoneOfPoints))
			{
				_spamPoints.Add(zoneOfPoints, new List<string>());
			}
			List<PassersData.SpawnData> collection = _passersDataBase.data.Collection[i].spawnCollection.Collection;
			for (int j = 0; j < collection.Count; j++)
			{
				if (!_spamPoints[zoneOfPoints].Contains(collection[j].name))
				{
					_spamPoints[zoneOfPoints].Add(collection[j].name);
				}
			}
		}
		for (int k = 0; k < count; k++)
		{
			// A fresh local on each iteration, so each callback reads its own entry rather than
			// the loop's final value.
			int index = 0;
			index = k;
			_invokeSpamChars++;
			InvokeHelper.Invoke(delegate
			{
				_invokeSpamChars--;
				SpawnCharacterWithDelay(_passersDataBase.data.Collection[index].characterName);
			}, _passersDataBase.delay.GetRandom());
		}
	}

	private void SetSpecificSettings(CharacterSystem.BaseCharacter character)
	{
		if (character.name == "BeetleCar")
		{
			List<Color> list = new List<Color>
			{
				Color.cyan,
				Color.green,
				Color.yellow,
				Color.white,
				Color.magenta
			};
			// Picks a random tint from five colours; reading material gives this renderer its own
			// material instance.
			character.GetComponentInChildren<MeshRenderer>().material.color = list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	public void PauseSystem(bool status)
	{
		_questIsRunning = status;
		if (!_questIsRunning && _outsideCharacters.Count < 1 && _invokeSpamChars == 0)
		{
			Initialize();
		}
	}
}
