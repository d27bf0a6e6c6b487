/*
 * Pauses infinitely looping autoplay DOTween animations under this object when it is disabled and
 * restarts them when it is enabled again. Cache fills the serialized list from all children,
 * inactive ones included.
 */
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class TweenDisabler : MonoBehaviour
{
	[SerializeField]
	DOTweenAnimation[] _autoPlayTweeners;

	public void Cache()
	{
		var allTweens = GetComponentsInChildren<DOTweenAnimation>(true);

		_autoPlayTweeners =
			allTweens
				.Where(x => x.autoPlay && x.loops == -1)
				.ToArray();
	}

	void OnEnable()
	{
		for (int i = 0; i < _autoPlayTweeners.Length; i++)
		{
			_autoPlayTweeners[i].tween.Restart(true);
		}
	}

	void OnDisable()
	{
		for (int i = 0; i < _autoPlayTweeners.Length; i++)
		{
			_autoPlayTweeners[i].tween.Pause();
		}
	}
}
