/*
 * On click, plays one random clip from the list on the Animation component. Nothing happens when
 * the list is empty or an animation is already playing.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class BuildingAnimationClip : BuildingAnimation
{
	[SerializeField]
	private Animation _animation;

	[SerializeField]
	private AnimationClip[] _clipsToPlay;

	public BuildingAnimationClip()
	{
	}

	private void Awake()
	{
		// Awake replaces any serialized reference with the Animation component on this object.
		this._animation = base.GetComponent<Animation>();
	}

	public override void AnimateClick()
	{
		if (this._clipsToPlay.Length > 0)
		{
			int num = UnityEngine.Random.Range(0, this._clipsToPlay.Length);
			if (!this._animation.isPlaying)
			{
				this._animation.clip = this._clipsToPlay[num];
				this._animation.Play();
			}
		}
	}
}
