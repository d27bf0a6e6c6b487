/*
 * Moves the camera from a fixed start point toward the target, with progress read from an
 * animation curve over the time since construction. IsCurveEnded lets subclasses tell when
 * normalized time has passed 1.
 */
using UnityEngine;

public class AnimCurveCameraMovement : ICameraMovement
{
	Vector2 _startPosition;
	AnimationCurve _curve;
	float _startTime;
	float _scale;

	public AnimCurveCameraMovement(Vector2 startPosition, AnimationCurve curve, float durationMultiplier = 1f)
	{
		_startPosition = startPosition;
		_curve = curve;
		_startTime = Time.time;
		// Stretches the curve in time: a multiplier of 2 gives a scale of 0.5, so normalized time
		// reaches 1 after 2 seconds.
		_scale = 1f / durationMultiplier;
	}

	public virtual Vector2 Move(Transform currentTransform, Vector2 targetPosition)
	{
		float progress = _curve.Evaluate((Time.time - _startTime) * _scale);
		var position = Vector2.Lerp(_startPosition, targetPosition, progress);
		return position;
	}

	public bool IsMoving(CameraController cameraController)
	{
		return !cameraController.IsTargetPositionAchieved();
	}

	public Vector2? ShouldUpdateTargetPosition(CameraController cameraController)
	{
		return null;
	}

	protected bool IsCurveEnded()
	{
		return (Time.time - _startTime) * _scale > 1f;
	}
}
