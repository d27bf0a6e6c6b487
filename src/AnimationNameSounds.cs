/*
 * Serializable record tying an animation name to candidate bundle clips and a playback volume
 * scale.
 */
using System;

[Serializable]
public class AnimationNameSounds
{
	public string animName;

	public BundleAudioClips[] assetBundleSounds;

	public float volumeScale = 1f;

	public AnimationNameSounds()
	{
	}
}
