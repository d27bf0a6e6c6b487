using System;

/// <summary>
/// The window variants of one window, one per thematic skin.
/// </summary>
[Serializable]
public class UIThematicWindowVariants
{
    public UIThematicWindowVariant[] variants;

    /// <summary>
    /// The variant named after the current thematic skin, or null when there is none.
    /// </summary>
    public UIBaseWindow GetThematicPrefab()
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
                return variants[i].window;
            }
        }

        return null;
    }
}
