/*
 * Sprite bundle reference; all loading comes from the generic base.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleSprite : AssetBundleObject<Sprite>
{
}
