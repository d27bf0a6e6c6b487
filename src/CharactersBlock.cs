/*
 * Keeps the save list of characters, one CharacterSaveItem per name, in step with the live
 * characters held by GameController. AddCharactersData creates or overwrites an entry from a
 * cached character, UpdateCharactersData refreshes only entries that already exist, and the two
 * lookup methods find or drop entries by name. Entries are matched by comparing a name with each
 * item's Name, so a name should appear once; RemoveCharacterFromCache drops every match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameDevWare.Serialization;
using UnityEngine;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<CharactersBlock>))]
public class CharactersBlock
{
    [ExtendedDataMember("l")]
    public List<CharacterSaveItem> CharactersData;

    public void UpdateCharactersData()
    {
        // Saved entries whose character is absent from this collection are left untouched; the
        // loop never adds entries, it only refreshes or removes existing ones.
        var charsDictionary = MonoSingleton<GameController>.Instance.Characters.GetAllCharacters();
        
        foreach (var mChar in charsDictionary)
        {
            if (mChar.Value == null)
            {
                if (ResourceManager.GetGeneralSettings().DebugMode)
                    Debug.LogFormat("Character {0} has in charactersList, but not been in the scene", mChar);
                continue;
            }

            var charSaveItem = CharactersData.FirstOrDefault(x => mChar.Key.Equals(x.Name));

            if (charSaveItem != null)
            {
                // Characters flagged to be ignored, or set to be deleted after their current move,
                // lose their saved entry instead of being refreshed.
                if (mChar.Value.IgnoreSave)
                {
                    CharactersData.Remove(charSaveItem);
                    continue;
                }

                if (mChar.Value.MovementController != null && mChar.Value.MovementController.IsDeleteAfterMove)
                {
                    CharactersData.Remove(charSaveItem);
                    continue;
                }

                charSaveItem.SetPosition(mChar.Value.GetPosition());
                charSaveItem.SetRotation(mChar.Value.GetRotation());

                charSaveItem.IdleEnabled = mChar.Value.CharacterAI != null && mChar.Value.CharacterAI.IsEnabledInSave;
                charSaveItem.PrefabName = mChar.Value.gameObject.name;
                charSaveItem.CurrentSkin = mChar.Value.GetCurrentCharacterSkin();
                charSaveItem.AnimBoolParameter = !mChar.Value.AnimController ? string.Empty : mChar.Value.AnimController.GetCurrentBoolParameter();
            }
        }
    }

    public void AddCharactersData(ICachedCharacter chr)
    {
        var charSaveItem = CharactersData.FirstOrDefault(x => chr.GetCharacterName().Equals(x.Name));

        if (charSaveItem == null)
        {
            charSaveItem = new CharacterSaveItem { Name = chr.GetCharacterName() };
            CharactersData.Add(charSaveItem);
        }

        charSaveItem.PrefabName = chr.GetPrefabName();
        charSaveItem.CurrentSkin = chr.GetCurrentCharacterSkin();
        charSaveItem.IdleEnabled = chr.IsIdleEnabled();
        charSaveItem.SetPosition(chr.GetPosition());
        charSaveItem.SetRotation(chr.GetRotation());
        charSaveItem.AnimBoolParameter = chr.GetAnimBoolParam();
    }

    public bool IsCharacterInCacheByName(string name)
    {
        return CharactersData.Exists(x => name.Equals(x.Name));
    }

    public void RemoveCharacterFromCache(CharacterSystem.BaseCharacter chr)
    {
        CharactersData.RemoveAll(x => chr.characterName.Equals(x.Name));
    }
}
