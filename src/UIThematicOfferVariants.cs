/*
 * Chooses a bank offer prefab by the current thematic skin. The first variant whose name exactly
 * equals the skin name wins, and null is returned when nothing matches or the array is unset.
 */
using System;
using UnityEngine;

[Serializable]
public class UIThematicOfferVariants
{
    public UIThematicOfferVariant[] variants;

    public UINewBankOfferElement GetThematicPrefab()
    {
        if (variants == null)
        {
            return null;
        }

        string currentSkinName = ResourceManager.GetGameSettings().GetCurrentTematicSkinName();

        for (int i = 0; i < variants.Length; i++)
        {
            if (currentSkinName.Equals(variants[i].name))
            {
                return variants[i].element;
            }
        }

        return null;
    }
}

[Serializable]
public class UIThematicOfferVariant
{
    public string name;
    public UINewBankOfferElement element;
}
