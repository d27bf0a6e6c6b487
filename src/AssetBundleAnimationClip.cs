/*
 * Bundle reference typed to AnimationClip, with all loading inherited unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleAnimationClip : AssetBundleObject<AnimationClip>
{
}
