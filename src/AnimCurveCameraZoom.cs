/*
 * Zooms from a fixed start value toward the target, with the curve evaluated on the time since
 * construction divided by the duration multiplier; the current zoom passed in is ignored.
 */
using UnityEngine;

public class AnimCurveCameraZoom : ICameraZoom
{
	float _startValue;
	AnimationCurve _curve;
	float _startTime;
	float _scale;

	public AnimCurveCameraZoom(float startValue, AnimationCurve curve, float durationMultiplier = 1f)
	{
		_startValue = startValue;
		_curve = curve;
		_startTime = Time.time;
		_scale = 1f / durationMultiplier;
	}

	public float Zoom(float currentZoom, float targetZoom)
	{
		float progress = _curve.Evaluate((Time.time - _startTime) * _scale);
		float zoom = Mathf.Lerp(_startValue, targetZoom, progress);
		return zoom;
	}
}
