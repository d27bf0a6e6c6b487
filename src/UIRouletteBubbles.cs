/*
 * Drives the group of roulette bubbles through three states: hidden, showing images while waiting
 * for a purchase, and showing questions while waiting for a spin. Leaving hidden plays the show
 * animation at once. Swapping between the two visible states first hides every active bubble, then
 * replays the show after one animation duration. Blowing up a clicked bubble hides the others and
 * returns the state to hidden. Only bubbles left active by their own SetData take part.
 */
using UnityEngine;

public class UIRouletteBubbles : MonoBehaviour
{
	[SerializeField]
	private UIRouletteBubble[] _bubbles;
	[SerializeField]
	private float _animDuration;
	[SerializeField]
	private TweenBouncer[] _decorBubbles;
	private UIRouletteAnimationSettings _animSettings;
	private RouletteBubbleAnimationState _currentAnimState;

	public void SetData(UIRouletteWindow window, UIRouletteAnimationSettings animSettings)
	{
		_animSettings = animSettings;
		// Starting from Hidden means the first ShowImages or ShowQuestions plays a direct show
		// rather than a hide-then-show swap.
		_currentAnimState = RouletteBubbleAnimationState.Hidden;

		for (int i = 0; i < _bubbles.Length; i++)
		{
			var bubble = _bubbles[i];
			bubble.SetData(window, _animSettings);
		}
	}

	public void ShowImages()
	{
		SwitchAnimState(RouletteBubbleAnimationState.WaitingForPurchase);
	}

	public void ShowQuestions()
	{
		SwitchAnimState(RouletteBubbleAnimationState.WaitingForSpin);
	}

	public void BlowUpBubble(UIRouletteBubble bubble)
	{
		// The state drops to Hidden right away, so the next show request animates straight in
		// instead of hiding first.
		_currentAnimState = RouletteBubbleAnimationState.Hidden;

		DoForeachActiveBubble(x =>
		{
			if (x == bubble)
            {
				x.AnimateBlowUp(_animDuration);
			}
			else
            {
				x.AnimateHide(_animDuration);
			}
		});
	}

	public void StartDecorBubbles()
	{
		for (int i = 0; i < _decorBubbles.Length; i++)
		{
			_decorBubbles[i].RestartTweener();
		}
	}

	private void SwitchAnimState(RouletteBubbleAnimationState newAnimState)
	{
		// A repeated request for the current state is ignored, so calling ShowImages twice does
		// not restart the tweens.
		if (_currentAnimState == newAnimState)
			return;

		var prevState = _currentAnimState;
		_currentAnimState = newAnimState;

		switch (_currentAnimState)
		{
			case RouletteBubbleAnimationState.WaitingForPurchase:
			{
				if (prevState == RouletteBubbleAnimationState.Hidden)
					AnimateShowImages();
				else
					SwitchToImages();
				break;
			}
			case RouletteBubbleAnimationState.WaitingForSpin:
			{
				if (prevState == RouletteBubbleAnimationState.Hidden)
					AnimateShowQuestions();
				else
					SwitchToQuestions();
				break;
			}
		}
	}

	private void AnimateShowImages()
	{
		DoForeachActiveBubble(x =>
		{
			x.AnimateShowImages(_animDuration);
		});
	}

	private void AnimateShowQuestions()
	{
		DoForeachActiveBubble(x =>
		{
			x.AnimateShowQuestions(_animDuration);
		});
	}	

	private void SwitchToImages()
	{
		DoForeachActiveBubble(x =>
		{
			x.AnimateHide(_animDuration);
		});
		// The show is delayed by the same _animDuration used by the hide tweens, so it starts once
		// the bubbles have shrunk away.
		InvokeHelper.Invoke(AnimateShowImages, _animDuration);
	}

	private void SwitchToQuestions()
	{
		DoForeachActiveBubble(x =>
		{
			x.AnimateHide(_animDuration);
		});
		InvokeHelper.Invoke(AnimateShowQuestions, _animDuration);
	}

	private void DoForeachActiveBubble(System.Action<UIRouletteBubble> action)
	{
		for (int i = 0; i < _bubbles.Length; i++)
		{
			var bubble = _bubbles[i];
			// Bubbles that found no settings were deactivated in their SetData and have null
			// settings, so the activeSelf check keeps them out of every animation.
			if (bubble.gameObject.activeSelf)
                action(bubble);
		}
	}

	// Nested Types

	private enum RouletteBubbleAnimationState
	{
		Hidden,
		WaitingForPurchase,
		WaitingForSpin
	}
}
