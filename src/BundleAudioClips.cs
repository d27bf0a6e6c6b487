/*
 * Serializable bundle object typed to AudioClip, used for the sound lists in AnimationNameSounds.
 */
using System;
using UnityEngine;

[Serializable]
public class BundleAudioClips : AssetBundleObject<AudioClip>
{
}
