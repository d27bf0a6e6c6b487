/*
 * Drives a DOTween path animation from AnimationCurves and layers curve-driven scale, rotation and
 * alpha on top of a tween. DOTweenMoveCurveSet turns a move curve into path waypoints between two
 * points. DOTweenAnimationSet.DOPlay feeds those waypoints to DOPath with the stored duration,
 * ease and delay, then Update registers a per-frame callback. That callback reads the tween's
 * elapsed fraction and hands it to the DOPlay methods of DOTweenCurveSet and DOTweenCurve, which
 * evaluate their curves at that fraction and push the result into a setter.
 */
using UnityEngine;
using System;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine.UI;

namespace CustomTween
{
	[Serializable]
	public struct DOTweenCurveSet
	{
		public AnimationCurve curveX;
		public AnimationCurve curveY;
		public AnimationCurve curveZ;

		/// <summary>
		/// Evaluates all three curves at the same time value and passes them as one vector, so none
		/// of the three may be null; a NaN time or a null setter leaves the target untouched.
		/// </summary>
		public void DOPlay(float time, Action<Vector3> setter)
		{
			if (float.IsNaN(time))
			{
				return;
			}

			if (setter != null)
			{
				setter(new Vector3(curveX.Evaluate(time), curveY.Evaluate(time), curveZ.Evaluate(time)));
			}
		}
	}

	[Serializable]
	public struct DOTweenCurve
	{
		public AnimationCurve curve;

		/// <summary>
		/// Same contract as DOTweenCurveSet.DOPlay for a single value: NaN time or a null setter
		/// does nothing.
		/// </summary>
		public void DOPlay(float time, Action<float> setter)
		{
			if (float.IsNaN(time))
			{
				return;
			}

			if (setter != null)
			{
				setter(curve.Evaluate(time));
			}
		}
	}

	[Serializable]
	public struct DOTweenMoveCurveSet
	{
		public AnimationCurve curve;

		/// <summary>
		/// Если в анимации не задан ни одна точка, то используется линейное перемещение
		/// </summary>
		public void BuildPathByAnimationCurves(Vector3 startPoint, Vector3 endPoint, out Vector3[] points)
		{
			// Only each key's time and value are used and tangents are ignored; each key becomes
			// one waypoint, so the key count sets the path's point count.
			var keys = curve.keys;
			if (keys.Length < 2)
			{
				points = new[] {startPoint, endPoint};
			}
			else
			{
				points = new Vector3[keys.Length];

				// Vector3.Angle returns degrees, so it is converted to the radians Mathf.Cos and Mathf.Sin expect.
				var angle = Vector3.Angle(startPoint, endPoint) * Mathf.Deg2Rad;
				var windowsPoint = endPoint - startPoint;

				for (int i = 0; i < keys.Length; i++)
				{
					// Key time places the base point on the straight line between the ends; for
					// example, start (1,0,0), end (0,1,0) and key time 0.5 give (0.5,0.5,0).
					var localPosition = windowsPoint * keys[i].time + startPoint;
					// Key value scales the whole start-to-end offset, which is then rotated in the
					// XY plane and added as a sideways displacement; continuing the example, value
					// 0.2 gives (-0.2,0.2,0), rotated by 90 degrees to (0.2,0.2,0), so the
					// waypoint is (0.7,0.7,0).
					var moveTarget = windowsPoint * keys[i].value;
					var newPoint = new Vector3(moveTarget.x * Mathf.Cos(angle) + moveTarget.y * Mathf.Sin(angle),
						-moveTarget.x * Mathf.Sin(angle) + moveTarget.y * Mathf.Cos(angle));
					// The rotated offset keeps only x and y, so a waypoint's z comes from the
					// straight-line base point alone.
					points[i] = new Vector3(newPoint.x, newPoint.y) + localPosition;
				}
			}
		}
	}

	[Serializable]
	public struct DOTweenAnimationSet
	{
		public string id;
		public float duration;
		public float delay;

		public PathType pathType;

		public AnimationCurve easeCurve; // позиция в зависимости от времени

		public DOTweenCurveSet scale;
		public         DOTweenCurveSet rotation;
		public         DOTweenMoveCurveSet move;
		public         DOTweenCurve alpha;

		void Update (Tween tween, Transform targetTransform, Graphic targetGraphic, CanvasGroup targetCanvasGroup, SpriteRenderer targetRenderer)
		{
			// An anonymous method inside a struct cannot capture the struct's own members, so the
			// curve sets are copied to locals first; the callback then keeps this snapshot even if
			// the fields change later.
			var scaleSet    = scale;
			var rotationSet = rotation;
			var alphaSet    = alpha;
			tween.OnUpdate(delegate
			{
				// Curves are sampled on the elapsed time fraction, not the eased position, so
				// easeCurve shapes only the path movement and not scale, rotation or alpha.
				var progress = tween.ElapsedPercentage();
				if (targetTransform)
				{
					scaleSet.DOPlay(progress, x => targetTransform.localScale = x);
					rotationSet.DOPlay(progress, x => targetTransform.localEulerAngles = x);
				}
				
				if (targetGraphic)
				{
					// Only alpha is replaced; the graphic's current RGB is read each frame and
					// kept.
					alphaSet.DOPlay(progress, x => targetGraphic.color = new Color(targetGraphic.color.r, targetGraphic.color.g, targetGraphic.color.b, x));
				}

				if (targetCanvasGroup)
				{
					alphaSet.DOPlay(progress, x => targetCanvasGroup.alpha = x);
				}

				if (targetRenderer)
				{
					alphaSet.DOPlay(progress, x => targetRenderer.color = new Color(targetRenderer.color.r, targetRenderer.color.g, targetRenderer.color.b, x));
				}
			});
		}

		public Tween DOPlay(Transform targetTransform, Vector3 startPoint, Vector3 endPoint, Graphic targetGraphic = null, CanvasGroup targetGroup = null, SpriteRenderer targetRenderer = null)
		{
			Vector3[] points;
			move.BuildPathByAnimationCurves(startPoint, endPoint, out points);
			// The path uses full 3D mode with resolution 10, and ease and delay are set on the
			// tween before the curve callback is attached.
			var tween = targetTransform
				.DOPath(points, duration, pathType, PathMode.Full3D, 10, null)
				.SetEase(easeCurve)
				.SetDelay(delay);
			Update(tween, targetTransform, targetGraphic, targetGroup, targetRenderer);
			return tween;
		}
		
		/// <summary>
		/// Attaches the curve callbacks to an existing tween without building a path, so move is
		/// not used; a null transform skips scale and rotation, and each null alpha target is
		/// skipped.
		/// </summary>
		public Tween DOPlay(Tween tween, Transform targetTransform = null, Graphic targetGraphic = null, CanvasGroup targetGroup = null, SpriteRenderer targetRenderer = null)
		{
			Update(tween, targetTransform, targetGraphic, targetGroup, targetRenderer);
			return tween;
		}
	}
}
