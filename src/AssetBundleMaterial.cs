/*
 * Material bundle reference; all loading comes from the generic base.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleMaterial : AssetBundleObject<Material>
{
    
}
