/*
 * Moves along an animation curve from a fixed start toward the controller's target, and keeps
 * reporting movement while the controller is zooming. During a zoom, ShouldUpdateTargetPosition
 * offers the stored end position as the new target; otherwise it returns null and leaves the
 * target alone.
 */
using UnityEngine;

public class QuestCameraMovement : ICameraMovement
{
	Vector2 _startPosition;
	Vector2 _endPosition;
	AnimationCurve _curve;
	float _startTime;
	float _scale;

	public QuestCameraMovement(Vector2 startPosition, Vector2 endPosition, AnimationCurve curve, float durationMultiplier = 1f)
	{
		_startPosition = startPosition;
		_endPosition = endPosition;
		_curve = curve;
		_startTime = Time.time;
		_scale = 1f / durationMultiplier;
	}

	public Vector2 Move(Transform currentTransform, Vector2 targetPosition)
	{
		float progress = _curve.Evaluate((Time.time - _startTime) * _scale);
		var position = Vector2.Lerp(_startPosition, targetPosition, progress);
		return position;
	}

	public virtual bool IsMoving(CameraController cameraController)
	{
		return cameraController.IsZooming || !cameraController.IsTargetPositionAchieved();
	}

	public Vector2? ShouldUpdateTargetPosition(CameraController cameraController)
	{
		if (cameraController.IsZooming)
			return _endPosition;

		return null;
	}
}
