/*
 * Keeps a registry of scene characters keyed by characterName and reacts to game lifecycle events
 * as an IGameUnit. CreateCharacterInScene either resets and repositions a registered instance, or
 * loads a prefab from location assets, instantiates it under the object tagged "CharTag", and
 * registers it. A shared disabled flag makes DisableCharacters and EnableCharacters toggle each
 * character's animator, AI and active state. Characters added while the flag is set are disabled
 * on registration. When location assets finish loading, saved characters are spawned, pets,
 * passers and animals are initialised, and start-game idles are loaded once.
 */
using CharacterSystem;
using Assets.Scripts.Quests;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;

public class CharactersController : IGameUnit
{
    public BaseCharacter mainCharacter;
    /// <summary>
    /// Set by DisableCharacters and EnableCharacters and read by AddCharacter, so newly registered
    /// characters follow the current state.
    /// </summary>
    private bool _isCharactersDisabled = false;
    /// <summary>
    /// One-shot guard; it stays false while the registry is empty, so a later call can still load
    /// the idles.
    /// </summary>
    private bool _startIdlesLoaded = false;
    /// <summary>
    /// Fallback position for one prefab when it is requested at the origin.
    /// </summary>
    private Vector3 fixedCharPos = new Vector3(9.1f, 70, 0);

    /// <summary>
    /// Keyed by BaseCharacter.characterName, while CreateCharacterInScene looks entries up by
    /// prefab name; reuse only happens when the two are equal.
    /// </summary>
    Dictionary<string, BaseCharacter> _characters = new Dictionary<string, BaseCharacter>();

    public void LoadStartCharactersIdles()
    {
        if (_startIdlesLoaded) return;
        if (_characters.Count == 0)        
            return;

        _startIdlesLoaded = true;
        foreach (var ch in _characters)
        {
            if (ch.Value.CharacterAI != null)
                ch.Value.CharacterAI.LoadStartGameActions();
        }
    }


    void AddCharacter(BaseCharacter character)
    {
        // A duplicate name replaces the stored entry without applying the disabled state.
        if (!_characters.ContainsKey(character.characterName))
        {
            _characters.Add(character.characterName, character);
            if (_isCharactersDisabled) DisableCharacter(character);
        }
        else //update list with new values
        {
            _characters [character.characterName] = character;
        }
    }

    void RemoveCharacter(BaseCharacter character)
    {
        // A character is removed from the storage cache only when its name is registered.
        if (_characters.ContainsKey(character.characterName))
        {
            _characters.Remove(character.characterName);
            if (character != null)
                MonoSingleton<StorageController>.Instance.RemoveCharacterFromCache(character);
        }
    }

   
    public bool HasCharacterWithName(string charName)
    {
        return GetCharacterByName(charName) != null;
    }

    public BaseCharacter GetCharacterByName(string charName)
    {
        if (string.IsNullOrEmpty(charName))
            return null;

        return _characters.ContainsKey(charName) ? _characters [charName] : null;
    }

    /// <summary>
    /// Returns characters dictionary, this is bad practise to gain the access to the dictionary
    /// </summary>
    /// <returns>characters</returns>
    public Dictionary<string, BaseCharacter> GetAllCharacters()
    {
        return _characters;
    }

    /// <summary>
    /// Collections was refactored to the list because collections use a lot of garbage collection that causes huge lag spikes
    /// </summary>
    public List<BaseCharacter> GetAllCharactersSafe(List<BaseCharacter> cachedList)
    {
        // The caller's list is cleared and refilled on each call, so it can be reused across
        // frames instead of allocating a new list.
        cachedList.Clear();
        cachedList.AddRange(_characters.Values);
        return cachedList;
    }

    // returns an instance of the character
    public BaseCharacter CreateCharacterInScene(string characterPrefabName, Vector3 position, Vector3 rotation, bool idleEnabled = true, string skinName = "")
    {
        BaseCharacter _character = null;
        // Reuse path: a registered instance is reset, moved, re-enabled and re-skinned without
        // being registered again.
        if (_characters.ContainsKey(characterPrefabName) && _characters [characterPrefabName] != null)
        {
            _character = _characters[characterPrefabName];
            if (_character.MovementController != null)
                _character.MovementController.ResetMovement();

            _character.SetPosition(position);
            _character.SetRotation(rotation);

            if (_character.CharacterAI != null)
            {
                _character.CharacterAI.Enable(idleEnabled);
                // mainCharacter is reassigned whenever a character whose AI is flagged
                // MainCharacter is created or reused.
                if (_character.CharacterAI.MainCharacter)
                    mainCharacter = _character;
            }

            _character.SetCharacterSkin(skinName);

            return _character;
        }

		var  CharacterPrefab = ResourceManager.GetLocationAssetByName<GameObject>(characterPrefabName);
        if (CharacterPrefab == null)
        {
            // A prefab name that contains the default name but does not load is retried as the
            // plain default name; if that also fails, null is returned.
            if (characterPrefabName.Contains("Alice"))
            {
                characterPrefabName = "Alice";
            }
            // Last chance to load prefab
            var prefab = ResourceManager.GetLocationAssetByName<GameObject>(characterPrefabName);
            if (prefab != null)
            {
                CharacterPrefab = prefab;
            }
            if (CharacterPrefab == null)
                return _character;
        }

        // The third argument keeps world position under the parent, and position and rotation are
        // then set explicitly.
        var go = Object.Instantiate(CharacterPrefab, GameObject.FindGameObjectWithTag("CharTag").transform, true);
        go.name = characterPrefabName;
        var goTransform = go.transform;
        goTransform.position = position;
        goTransform.rotation = Quaternion.Euler(rotation);

        //temporarily fix character position
        if ("Alice".Equals(characterPrefabName))
        {
            // Applies only when the requested position is exactly zero.
            if (position.Equals(new Vector3()))
            {
                goTransform.position = fixedCharPos;
            }
        }
		 

        _character = go.GetComponent<BaseCharacter>();
        // Only instantiated objects that carry a BaseCharacter are configured and registered;
        // otherwise null is returned.
        if (_character)
        {
            if (_character.CharacterAI)
            {
                _character.CharacterAI.Enable(idleEnabled);
                if (_character.CharacterAI.MainCharacter)
                    mainCharacter = _character;
            }

            _character.SetCharacterSkin(skinName);
            AddCharacter(_character);
        }
        return _character;
    }

    public void StopAllCharactersMovement()
    {
        foreach (var character in _characters.Values)
        {
            if (character != null && character.MovementController != null)
            {
                character.MovementController.ResetMovement();
            }
        }
    }

    // Removing character from scene and from characters list
    public void RemoveCharacterFromScene(string characterName)
    {
        var characterToRemove = GetCharacterByName(characterName);
        if (characterToRemove != null)
        {
            RemoveCharacter(characterToRemove);
            // PassersController is notified only when it exists and the character's AI marks it as
            // an outside character.
            if (MonoSingleton<PassersController>.HasInstance && characterToRemove.CharacterAI && characterToRemove.CharacterAI.isOutsideCharacter)
            {
                MonoSingleton<PassersController>.Instance.OnRemoveOutsideCharacter(characterToRemove);
            }
            // Unity destroys the object at the end of the frame, after it has already been removed
            // from the registry.
            Object.Destroy(characterToRemove.gameObject);
        }
    }

    /// <summary>
    /// Disables characters AIs
    /// </summary>
    public void DisableCharacters()
    {
        _isCharactersDisabled = true;
        var charactersList = new List<BaseCharacter>(GameController.Instance.Characters.GetAllCharacters().Count);
        // Iterates a copied list instead of the dictionary, so the registry can change during the
        // loop without breaking enumeration.
        foreach (var ch in GetAllCharactersSafe(charactersList))
        {
            DisableCharacter(ch);
        }
    }

    /// <summary>
    /// Enables characters AIs back
    /// </summary>
    public void EnableCharacters()
    {
        _isCharactersDisabled = false;
        var charactersList = new List<BaseCharacter>(GameController.Instance.Characters.GetAllCharacters().Count);
        foreach (var ch in GetAllCharactersSafe(charactersList))
        {
            EnableCharacter(ch);
        }
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        // After-match3 idles load only when entering "GardenScene" directly from "Match3Scene".
        if ("GardenScene" == levelName && "Match3Scene" == MonoSingleton<SceneLoader>.Instance.LastSceneName)
        {
            foreach (var ch in GetAllCharacters().Values)
            {
                if (ch != null && ch.CharacterAI != null)
                {
                    ch.CharacterAI.LoadAfterMatch3Actions();
                }
            }
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
        var type = args.eventType;
        switch (type)
        {
            case GameEventType.LocationAssetsLoaded:

                MonoSingleton<StorageController>.Instance.SpawnSavedCharacters(false);

                MonoSingleton<GameController>.Instance.MyPets.RefreshPets();

                MonoSingleton<PassersController>.Instance.Initialize();
                MonoSingleton<AnimalsController>.Instance.Initialize();

                // Runs after the spawns above because it does nothing while the registry is empty.
                LoadStartCharactersIdles();
                break;
        }
    }

    private void EnableCharacter(BaseCharacter ch)
    {
        if (ch == null)
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.LogErrorFormat("Character {0} has in charactersList, but not been in the scene", ch);
            return;
        }
        if (ch.AnimController != null)
        {
            ch.AnimController.AnimatorActivate(true);
        }

        // While the ActionManager is running, only the animator is re-enabled; the AI stays paused
        // and the object stays inactive.
        if (!MonoSingleton<ActionManager>.Instance.IsRunning)
        {
            if (ch.CharacterAI)
                ch.CharacterAI.Pause(false);

            var pets = ch.GetComponent<AnimationObjectsActivator>();
            if (pets != null && pets.animObjects != null)
            {
                // Every active animation object is switched off before the character itself is
                // reactivated.
                for (var i = 0; i < pets.animObjects.Length; i++)
                {
                    if (pets.animObjects[i].gObject.activeSelf)
                        pets.animObjects[i].gObject.SetActive(false);
                }
            }

            ch.gameObject.SetActive(true);
        }
    }

    private void DisableCharacter(BaseCharacter ch)
    {
        if (ch == null)
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.LogFormat("Character {0} has in charactersList, but not been in the scene", ch);
            return;
        }

        // Characters without a movement controller, animator controller or AI, and outside
        // characters, are only deactivated, without pausing or resetting.
        if (ch.MovementController == null ||
            ch.AnimController == null ||
            ch.CharacterAI == null ||
            ch.CharacterAI.isOutsideCharacter)
        {
            ch.gameObject.SetActive(false);
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.LogFormat("Character {0} not has MovementController or AnimController or CharacterAI or isOutsideCharacter", ch);
            return;
        }

        // Complete characters have their animator stopped, AI paused and movement reset before
        // they are deactivated.
        ch.AnimController.AnimatorActivate(false);
        ch.CharacterAI.Pause(true);
        ch.MovementController.ResetMovement();

        ch.gameObject.SetActive(false);
    }
}
