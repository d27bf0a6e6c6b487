/*
 * Wraps a shop element for a pet animal. The constructor copies the pet's start position from the
 * shop data. Enabling, disabling and the enabled check are passed to the attached Character, doing
 * nothing or reporting disabled when there is none.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AnimalCollectionElement : AnimalSkinCollectionElement
{
    public Vector3 StartPosition;

    public AnimalCollectionElement(UIShopElementData shopElementData)
        : base(shopElementData)
    {
        // The cast throws InvalidCastException unless the data passed in is an
        // AnimalShopElementData.
        StartPosition = ((AnimalShopElementData)shopElementData).StartPosition;
    }

    private int GetUnlockedSkinsCount()
    {
        Dictionary<string, AnimalSkinCollectionElement>.ValueCollection allSkins
            = MonoSingleton<GameController>.Instance.MagicBox.GetAllPetSkins();

        // Counts the unlocked skins whose element name equals this element's name, giving zero
        // when none match.
        return allSkins.Count(x => x.ElementName.Equals(this.ElementName) && !x.Locked);
    }

    public override void DisableObject()
    {
        if (null != Character)
        {
            Character.Disable();
        }
    }

    public override bool IsObjectEnabled()
    {
        if (null == Character)
        {
            return false;
        }

        return Character.IsEnabled();
    }

    public override void EnableObject()
    {
        if (null != Character)
        {
            Character.Enable();
        }
    }
}
