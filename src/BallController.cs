/*
 * Drives two DOTween animations, forward and up, that start only when called. FirstPlayer resets
 * both objects to the positions cached in Awake and makes the forward end z positive. SecondPlayer
 * makes that z negative and restarts without resetting positions.
 */
using DG.Tweening;
using UnityEngine;

public class BallController : MonoBehaviour
{
	public DOTweenAnimation tweenForward;

	public DOTweenAnimation tweenUp;

	private Vector3 posUp;

	private Vector3 posForward;

	private void Awake()
	{
		tweenForward.autoPlay = false;
		tweenUp.autoPlay = false;
		posUp = tweenUp.gameObject.transform.localPosition;
		posForward = tweenForward.gameObject.transform.localPosition;
	}

	public void FirstPlayer()
	{
		tweenUp.gameObject.transform.localPosition = posUp;
		tweenForward.gameObject.transform.localPosition = posForward;
		tweenForward.endValueV3.z = Mathf.Abs(tweenForward.endValueV3.z);
		tweenForward.DORestart();
		tweenUp.DORestart();
	}

	public void SecondPlayer()
	{
		tweenForward.endValueV3.z = 0f - Mathf.Abs(tweenForward.endValueV3.z);
		tweenForward.DORestart();
		tweenUp.DORestart();
	}
}
