/*
 * Animates one roulette bubble with DOTween. SetData finds this bubble's settings by GameObject
 * name and parks it at the spawn point with zero scale. The show methods pick the image or
 * question face, then grow it to full size along its settings path. Blow-up grows it toward the
 * shared reveal point, restarts the particles, parks it again and asks the window to show the
 * reward. Hide shrinks it along a path built from the spawn point, and clicks are passed to the
 * owning window.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRouletteBubble : MonoBehaviour
{
	[SerializeField]
	private GameObject _goImage;
	[SerializeField]
	private GameObject _goQuestion;
	[SerializeField]
	private float _animDuration;
	[SerializeField]
	private float _animDelay;
	[SerializeField]
	private new ParticleSystem _particleSystem;

	private UIRouletteWindow _window;
	private UIRouletteAnimationSettings _animSettings;
	private BubbleSettings _bubbleSettings;

	public void SetData(UIRouletteWindow window, UIRouletteAnimationSettings animSettings)
	{
		_window = window;
		_animSettings = animSettings;

		// Matching is by exact GameObject name against imageName. A bubble with no entry is
		// disabled and must never be animated, because _bubbleSettings stays null.
		_bubbleSettings = _animSettings.GetBubbleSettings().FirstOrDefault(x => name.Equals(x.imageName));
		gameObject.SetActive(_bubbleSettings != null);
		if(_bubbleSettings != null)
			Reset();
	}

	public void AnimateShowImages(float duration)
	{
		_goImage.SetActive(true);
		_goQuestion.SetActive(false);

		AnimateShow(duration);
	}

	public void AnimateShowQuestions(float duration)
	{
		_goImage.SetActive(false);
		_goQuestion.SetActive(true);

		AnimateShow(duration);
	}

	/// <summary>
	/// The scale and move tweens share the duration, so the completion callback on the move fires
	/// once the bubble reaches its full blown-up size.
	/// </summary>
	public void AnimateBlowUp(float duration)
	{
		transform.DOScale(new Vector3(_animSettings.blowUpScale, _animSettings.blowUpScale, 1f), duration);
		transform.DOLocalMove(_animSettings.blowUpPosition, duration).OnComplete(() =>
		{
			// Cycling the particle object off and on before Play(true) makes the effect start
			// over, even if an earlier burst is still running.
			_particleSystem.gameObject.SetActive(false);
			_particleSystem.gameObject.SetActive(true);
			_particleSystem.Play(true);
			// The bubble is parked at spawn with zero scale before the reward appears, so the next
			// show starts from the same place as the first one.
			Reset();
			_window.ShowReward();
		});
	}

	public void AnimateHide(float duration)
	{
        transform.DOScale(new Vector3(0f, 0f, 1f), duration);
		// Scale and path tweens use the same duration, so the bubble reaches zero scale as it
		// finishes the path built from spawnPosition.
		transform.DOLocalPath(_bubbleSettings.GetPath(_animSettings.spawnPosition), duration, PathType.CatmullRom, PathMode.Full3D);
	}

	public void OnButtonClick()
	{
		_window.OnBubbleClick(this);
	}

	private void Reset()
	{
		transform.localPosition = _animSettings.spawnPosition;
		transform.localScale = new Vector3(0f, 0f, 1f);
	}

	private void AnimateShow(float duration)
	{
		// Both tweens wait _animDelay before starting, while the caller supplies the duration.
		transform.DOScale(Vector3.one, duration).SetDelay(_animDelay);
		transform.DOLocalPath(_bubbleSettings.GetPath(), duration, PathType.CatmullRom, PathMode.Full3D).SetDelay(_animDelay);
	}
}
