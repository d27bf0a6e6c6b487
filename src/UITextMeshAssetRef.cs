/*
 * Treats text styling as the loaded asset. Loading reapplies every TextStyleComponent on this
 * object, and clearing removes the TMP font and the assigned style asset.
 */
using TMPro;
using UnityEngine;

public class UITextMeshAssetRef : BaseAssetReference
{
    public override AssetType GetAssetType()
    {
        return AssetType.TextMesh;
    }

    public override void LoadObject()
    {
        var styles = GetComponents<TextStyleComponent>();
        foreach (var item in styles)
        {
            item.ApplyStyle();
        }
    }

    public override void Clear()
    {
        TMP_Text text = GetComponent<TMP_Text>();
        if (text)
        {
            text.font = null;
        }
        TextStyleComponent styleComponent = GetComponent<TextStyleComponent>();
        if (styleComponent)
        {
            // With textStyle null, the next active style falls back to loading by styleName.
            styleComponent.textStyle = null;
        }
    }
        
    public override bool NeedLoad()
    {
        return true;
    }
}
