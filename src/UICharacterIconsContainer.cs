/*
 * Keeps at most one UI icon per character, keyed by character name, and swaps it when the
 * character's EatState changes. New icons are built from a prefab chosen by state, parented under
 * iconsRoot and attached to the character.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Types;

using CharacterSystem;

using UnityEngine;

public class UICharacterIconsContainer : MonoBehaviour
{
    public UICharacterIconGetRewardState GetRewardButtonStatePrefab;
    public Transform iconsRoot;

    private Dictionary<EatState, UICharactersIconBase> _prefabs;
    private readonly Dictionary<string, UICharactersIconBase> _icons =
        new Dictionary<string, UICharactersIconBase>();
    
    private void Awake()
    {
        // Only GetReward has a prefab; creating an icon for any other state makes the lookup throw
        // KeyNotFoundException.
        _prefabs = new Dictionary<EatState, UICharactersIconBase>
        {
            { EatState.GetReward, GetRewardButtonStatePrefab },
        };
    }

    public void AddCharacterIcon(BaseCharacter character, EatState type)
    {
        var id = character.characterName;
        // Characters with the same name share one icon slot.
        if (_icons.ContainsKey(id))
        {
            UICharactersIconBase icon = _icons[id];
            // The same state keeps the existing icon. A different state attaches and stores the
            // replacement first, then destroys the old icon.
            if (type != icon.GetIconType())
            {
                UICharactersIconBase newIcon = CreateBuildingIcon(type);
                newIcon.AttachToBuilding(character);
                _icons[id] = newIcon;
                DestroyCharacterIcon(icon);
            }
        }
        else
        {
            UICharactersIconBase icon = CreateBuildingIcon(type);
            icon.AttachToBuilding(character);
            _icons.Add(id, icon);
        }
    }

    public void RemoveCharacterIcon(CharacterSystem.BaseCharacter character)
    {
        var id = character.characterName;
        if (_icons.ContainsKey(id))
        {
            UICharactersIconBase icon = _icons[id];
            _icons.Remove(id);
            DestroyCharacterIcon(icon);
        }
    }

    private UICharactersIconBase CreateBuildingIcon(EatState type)
    {
        UICharactersIconBase icon = 
            Instantiate(_prefabs[type].gameObject).GetComponent<UICharactersIconBase>();
        // Passing false keeps the prefab's local layout instead of its world position.
        icon.transform.SetParent(iconsRoot, false);

        MakeDirtyIconsRoot();

        icon.parentRectTransform = transform as RectTransform;

        return icon;
    }

    private void DestroyCharacterIcon(UICharactersIconBase icon)
    {
        Destroy(icon.gameObject);
    }

    private void MakeDirtyIconsRoot()
    {
        // Switching the root off and on again makes its components rerun OnDisable and OnEnable
        // with the new child in place.
        iconsRoot.gameObject.SetActive(false);
        iconsRoot.gameObject.SetActive(true);
    }
}
