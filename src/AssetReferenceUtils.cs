/*
 * Prepares a GameObject hierarchy, inactive children included, by loading every asset reference
 * whose NeedLoad is true and then applying every text style component.
 */
using UnityEngine;

public static class AssetReferenceUtils
{
    public static void LoadAssets(GameObject go)
    {
        BaseAssetReference[] references = go.GetComponentsInChildren<BaseAssetReference>(true);
        foreach (var item in references)
        {
            if (item.NeedLoad())
            {
                item.LoadObject();
            }
        }

        {
            // Runs after all references have loaded. A UITextMeshAssetRef's LoadObject has already
            // applied its own styles once, so those styles are applied again here.
            TextStyleComponent[] styles = go.GetComponentsInChildren<TextStyleComponent>(true);
            foreach (var item in styles)
            {
                item.ApplyStyle();
            }
        }

    }
}
