/*
 * Asset data for the roulette bubble animation: per-bubble settings that bubbles look up by name,
 * plus a shared sprite index, spawn point, blow-up point and blow-up scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRouletteAnimationSettings : ScriptableObject
{
	public int spriteIndex;
	[SerializeField]
	private BubbleSettings[] _bubbles;
	public float blowUpScale;
	public Vector2 spawnPosition;
	public Vector2 blowUpPosition;

	public IEnumerable<BubbleSettings> GetBubbleSettings()
	{
		return _bubbles;
	}
	
}
