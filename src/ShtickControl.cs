/*
 * Animates a UI character inside a rect transform. On enable, and after each move, an endless idle
 * loop randomly plays trigger or bool animator parameters. MoveShtick stops that loop, turns
 * toward the target, walks there with tweens, then turns back to face the camera and resumes
 * idling.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class ShtickControl : MonoBehaviour
{
	private const string FORWARD = "forward";

	private const float ROT_TO_CAM = 180f;

	public Animator animator;

	public string[] animsToPlay;

	public string[] boolAnimsToPlay;

	[SerializeField]
	private RectTransform _rectTr;

	private float _rotDuration = 0.5f;

	private void OnEnable()
	{
		PlayShtickAI();
	}

	public RectTransform GetRectTr()
	{
		return _rectTr;
	}

	public void MoveShtick(Vector2 pos, float duration)
	{
		StopAllCoroutines();
		// This equals (-1, 0), the left direction. For a target straight left the signed angle is
		// 0, giving yaw 180 - 0 + 90 = 270.
		Vector2 leftDirection = _rectTr.anchoredPosition - Vector2.right - _rectTr.anchoredPosition;
		Vector2 to = pos - _rectTr.anchoredPosition;
		float turnAngle = Vector2.SignedAngle(leftDirection, to);
		_rectTr.DOLocalRotate(new Vector3(0f, 180f - turnAngle + 90f, 0f), _rotDuration).OnComplete(delegate
		{
			// Forward 2 drives the walk during the move, and 0 returns to idle afterwards.
			animator.SetFloat(FORWARD, 2f);
			_rectTr.DOAnchorPos(pos, duration).OnComplete(delegate
			{
				animator.SetFloat(FORWARD, 0f);
				_rectTr.DOLocalRotate(new Vector3(0f, ROT_TO_CAM, 0f), _rotDuration);
				if (base.gameObject.activeSelf)
				{
					PlayShtickAI();
				}
			});
		});
	}

	public void MoveShtickImmediately(Vector2 pos)
	{
		_rectTr.anchoredPosition = pos;
	}

	public void PlayShtickAI()
	{
		StopAllCoroutines();
		if (base.gameObject.activeSelf)
		{
			StartCoroutine(ShtickAnimAI());
		}
	}

	public void StopShtickAI()
	{
		StopAllCoroutines();
	}

	private IEnumerator ShtickAnimAI()
	{
		while (true)
		{
			// Values 4 to 9 pass, so a trigger is chosen 6 times in 10. Integer Random.Range
			// excludes its upper bound, so the waits are 2 to 6 and then 2 to 4 seconds.
			bool isPlayTrigger = Random.Range(0, 10) > 3;
			yield return new WaitForSeconds(Random.Range(2, 7));
			if (isPlayTrigger)
			{
				float animDuration = PlayTriggerAnimation(animsToPlay[Random.Range(0, animsToPlay.Length)]);
				yield return new WaitForSeconds(animDuration);
			}
			else
			{
				string boolAnim = boolAnimsToPlay[Random.Range(0, boolAnimsToPlay.Length)];
				PlayBoolAnimation(boolAnim, true);
				yield return new WaitForSeconds(5f);
				PlayBoolAnimation(boolAnim, false);
			}
			yield return new WaitForSeconds(Random.Range(2, 5));
		}
	}

	public void PlayBoolAnimation(string animName, bool isPlay)
	{
		if (animator.parameters.Any((AnimatorControllerParameter param) => param.name == animName))
		{
			animator.SetBool(animName, isPlay);
		}
	}

	public float PlayTriggerAnimation(string animName)
	{
		// A name missing from the animator is ignored, and 0 is returned so the loop doesn't wait.
		if (animator.parameters.Any((AnimatorControllerParameter param) => param.name == animName))
		{
			animator.SetTrigger(animName);
			// This is the length of the state layer 0 is in when the trigger is set.
			return animator.GetCurrentAnimatorStateInfo(0).length;
		}
		return 0f;
	}
}
