/*
 * Reference that needs no load and does nothing on load or clear, so FillData and
 * AssetReferenceUtils skip it.
 */
using UnityEngine;

public class UINoneAssetReference : BaseAssetReference
{
    public override bool NeedLoad()
    {
        return false;
    }

    public override void LoadObject()
    {
    }

    public override void Clear()
    {
    }

    public override AssetType GetAssetType()
    {
        return AssetType.None;
    }
}
