/*
 * Puts the sprite named by MainInfo onto the UIPrimitiveBase, and Clear sets it back to null. When
 * the component or the sprite is missing, loading logs an error and leaves the current sprite in
 * place.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// The editor adds a UIPrimitiveBase when this component is attached; the null check still covers a
/// missing one.
/// </summary>
[RequireComponent(typeof(UIPrimitiveBase))]
public class UIPrimitiveAssetReference : BaseAssetReference
{
    public override void Clear()
    {
        UIPrimitiveBase primitiveBase = GetComponent<UIPrimitiveBase>();
        if (primitiveBase != null)
        {
            primitiveBase.sprite = null;
        }
    }

    public override AssetType GetAssetType()
    {
        return AssetType.Primitive;
    }

    public override void LoadObject()
    {
        UIPrimitiveBase primitiveBase = GetComponent<UIPrimitiveBase>();
        
        if (primitiveBase == null)
        {
            Debug.LogError("image component is null");
            return;
        }

        // Resolves only entries with an empty bundle name and a non-empty asset name.
        Sprite sprite = this.GetAssetObject<Sprite>();

        if (sprite == null)
        {
            Debug.LogError("sprite is null", gameObject);
            return;
        }
        
        primitiveBase.sprite = sprite;
    }

    public override bool NeedLoad()
    {
        return true;
    }
}
