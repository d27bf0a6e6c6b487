/*
 * Plays reward fly-in animations. PlayAnimation spawns a batch of prefab instances under a root,
 * gives each a paused DOTween sequence with staggered delays, and then restarts them together.
 * Each element reports a running reward total through the end callback, and the last one closes
 * the batch and fires the completion callback. Batches sit in a shared set so KillAnimation can
 * stop them and report the full reward.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIFlyingElementsAnimation : MonoBehaviour
{
	[SerializeField]
	private int _flyCount;

	[SerializeField]
	private RectTransform _elementsRoot;

	[SerializeField]
	private RectTransform _animationEndPoint;

	[SerializeField]
	private GameObject _flyingPrefab;

	[SerializeField]
	private GameObject _trailPrefab;

	private int _leftRewardCount;

	private Action<int> _endFlyingItem;

	private BaseFlyingElementSetting _flyingSet;

	[HideInInspector]
	public HashSet<List<Sequence>> AllAnimSequencesSet = new HashSet<List<Sequence>>();

	public void PlayAnimation(UIFlyingAnimParams animParams)
	{
		_endFlyingItem = animParams.endFlyingItem;
		_leftRewardCount = animParams.totalRewardCount;

		if (animParams.maxFlyCoinsCount > 0)
		{
			_flyCount = animParams.maxFlyCoinsCount;
		}

		int currentFlyCount;
		var currentValue = 0f;

		// Negative totals fly the full count at value 1 each; larger totals are split, e.g. 25
		// over 10 gives 2.5; smaller totals fly one element per unit.
		if (_leftRewardCount < 0)
		{
			currentValue = 1;
			currentFlyCount = _flyCount;
		}
		else if (_leftRewardCount > _flyCount)
		{
			currentValue = _leftRewardCount / (float)_flyCount;
			currentFlyCount = _flyCount;
		}
		else
		{
			currentValue = _leftRewardCount <= 0 ? 0 : 1;
			currentFlyCount = _leftRewardCount;
		}

		var curElementAnimSequences = new List<Sequence>();
		AllAnimSequencesSet.Add(curElementAnimSequences);
		float delay = 0;

		if (_animationEndPoint != null)
		{
			animParams.endPoint = _animationEndPoint.position;

			var canvasScale = UIMainController.Instance.GetUICanvas().GetComponent<RectTransform>().localScale;
			animParams.endWorldRect = _animationEndPoint.GetWorldRect(canvasScale);
		}

		// A zero rect, for example when there is no end point, falls back to unit size.
		if (animParams.endWorldRect == default(Rect))
		{
			animParams.endWorldRect = new Rect(0,0,1,1);
		}

		if (animParams.startWorldRect == default(Rect))
		{
			animParams.startWorldRect = new Rect(0,0,1,1);
		}

		for (var i = 0; i < currentFlyCount; i++)
		{
			var instance = Instantiate(_flyingPrefab, null, false);
			var item = instance.GetComponent<UIRewardItem>();

			if (item != null)
			{
				item.ShowParticles();
			}
			
			var rectTr = instance.GetComponent<RectTransform>();
			instance.SetActive(false);
			rectTr.SetParent(_elementsRoot, false);
            rectTr.position = animParams.startPoint;
			// The start rect's size becomes the element's scale.
			rectTr.localScale = new Vector3(animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1);

			// Cumulative amount after this element; 2.5 per element gives 2, 5, 8, 10 and so on up
			// to 25, because halves round to even.
			var valueToAdd = Mathf.RoundToInt(currentValue * (i + 1));
			var flyingAnimStepSeq = DOTween.Sequence().Pause();
			
			// The first element starts at once, and each later one waits one more delayStep.
			if (i > 0)
			{
				delay += animParams.delayStep;
				flyingAnimStepSeq.SetDelay(delay);
			}
			
			GetMovement(animParams, rectTr, ref flyingAnimStepSeq);

			if (IsLastStep(i, currentFlyCount))
			{
				// The last element removes its batch from the shared set and kills the remaining
				// sequences before it reports the final total and destroys itself.
				flyingAnimStepSeq.AppendCallback(delegate
				{
					curElementAnimSequences.Remove(flyingAnimStepSeq);
					AllAnimSequencesSet.Remove(curElementAnimSequences);
					foreach (var seq in curElementAnimSequences)
					{
						seq.Kill(true);
					}
					EventHelper.SafeCall(_endFlyingItem, valueToAdd);
					Destroy(rectTr.gameObject);
					EventHelper.SafeCall(animParams.callback);
				});
			}
			else
			{
				flyingAnimStepSeq.AppendCallback(delegate { EventHelper.SafeCall(_endFlyingItem, valueToAdd); });
				// Earlier elements destroy their object when their sequence is killed.
				flyingAnimStepSeq.OnKill(delegate
				{
					curElementAnimSequences.Remove(flyingAnimStepSeq);
					Destroy(rectTr.gameObject);
				});
			}

			flyingAnimStepSeq.SetTarget(rectTr);
			curElementAnimSequences.Add(flyingAnimStepSeq);
		}

		foreach (var seq in curElementAnimSequences)
		{
			seq.Restart();
		}
	}

	private static bool IsLastStep(int i, int _currentFlyCount)
	{
		return i == _currentFlyCount - 1;
	}

	public void SetPrefabToSpam(GameObject go)
	{
		_flyingPrefab = go;
	}

	public RectTransform GetElementsRoot()
	{
		return _elementsRoot;
	}

	/// <summary>
	/// With all false, only sequences that haven't advanced are destroyed. The full reward is then
	/// reported once and the callback cleared, so later element callbacks find it null.
	/// </summary>
	public void KillAnimation(bool all = false)
	{
		foreach (var animSeqs in AllAnimSequencesSet)
		{
			foreach (var seq in animSeqs)
			{
				if (all)
				{
					Destroy((seq.target as RectTransform).gameObject);
				}
				else if (seq.fullPosition == 0)
				{
					Destroy((seq.target as RectTransform).gameObject);
				}
			}
		}

		if (_endFlyingItem != null)
		{
			_endFlyingItem(_leftRewardCount);
			_endFlyingItem = null;
		}

		AllAnimSequencesSet.Clear();
	}

	public Sequence GetMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
	{
		// Uses DefaultFlyingSetting when no setting is assigned.
		if (_flyingSet == null)
		{
			_flyingSet = new DefaultFlyingSetting();
		}

		return _flyingSet.GetMovement(animParams, rectTr, ref seq);
	}
	
	public Rect GetWorldRect(RectTransform rt, Vector2 scale)
	{
		var corners = new Vector3[4];
		rt.GetWorldCorners(corners);
		// GetWorldCorners puts the bottom-left corner at index 0, and that corner is used as the
		// origin, with the rect size multiplied by the given scale.
		var TL = corners[0];
		Vector2 result = new Vector2(scale.x * rt.rect.size.x, scale.y * rt.rect.size.y);
		return new Rect(TL, result);
	}
}
