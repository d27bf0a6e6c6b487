/*
 * Groups other asset references and forwards load and clear to each in list order; its own
 * MainInfo is not used. If members sit in the same hierarchy, AssetReferenceUtils loads them both
 * directly and through the group.
 */
using System.Collections.Generic;

public class UIGroupAssetReference : BaseAssetReference
{
    public List<BaseAssetReference> references = new List<BaseAssetReference>();


    public override void Clear()
    {
        for (int i = 0; i < references.Count; i++)
        {
            references[i].Clear();
        }
    }

    public override AssetType GetAssetType()
    {
        return AssetType.Group;
    }

    public override void LoadObject()
    {
        for (int i = 0; i < references.Count; i++)
        {
            references[i].LoadObject();
        }
    }

    public override bool NeedLoad()
    {
        return true;
    }
}
