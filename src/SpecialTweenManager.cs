/*
 * Runs time-based callbacks held as SpecialTween values. Each frame Update first drops tweens
 * flagged on an earlier frame. It then flags tweens whose end time has passed and calls Do on
 * those whose start time has passed. A tween that expires therefore still runs Do on the frame it
 * is flagged and is removed on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialTweenManager : MonoSingleton<SpecialTweenManager>
{
	private List<SpecialTween> _activeTweens = new List<SpecialTween>();

	public int active;

	public void AddTween(float startTime, float duration, float timeMul, ISpecialTweenTarget target, Action<ISpecialTweenTarget, float> action)
	{
		SpecialTween item = default(SpecialTween);
		item.startTime = startTime;
		// The end is scaled by timeMul; a start of 10, duration 2 and timeMul 0.5 give an end time
		// of 11.
		item.endTime = startTime + duration * timeMul;
		item.timeMul = timeMul;
		item.target = target;
		item.action = action;
		_activeTweens.Add(item);
	}

	private void Update()
	{
		// active holds the count before this frame's removals.
		active = _activeTweens.Count;
		// Walking backwards keeps the indices of unvisited entries valid while RemoveAt shifts the
		// list.
		for (int i = _activeTweens.Count - 1; i >= 0; i--)
		{
			if (_activeTweens[i].killOnNextFrame)
			{
				_activeTweens.RemoveAt(i);
			}
		}
		for (int j = _activeTweens.Count - 1; j >= 0; j--)
		{
			// SpecialTween is a struct, so the flag change must be written back into the list to
			// persist.
			SpecialTween specialTween = _activeTweens[j];
			if (specialTween.endTime < Time.time)
			{
				specialTween.killOnNextFrame = true;
				_activeTweens[j] = specialTween;
			}
			if (specialTween.startTime < Time.time)
			{
				specialTween.Do();
			}
		}
	}
}
