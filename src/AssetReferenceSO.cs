/*
 * ScriptableObject wrapper around one asset, which BaseAssetReference loads by name from
 * AssetReferences.
 */
using UnityEngine;

public class AssetReferenceSO : ScriptableObject
{
    public Object asset;
}
