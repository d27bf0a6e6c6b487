/*
 * Eases the camera toward the target on each call by the fraction lerpValue × deltaTime of the
 * remaining distance. For example, 5 at 0.02 s covers 10% per frame.
 */
using UnityEngine;

public class LerpCameraMovement : ICameraMovement
{
	float _lerpValue;

	public LerpCameraMovement(float lerpValue)
	{
		_lerpValue = lerpValue;
	}

	public Vector2 Move(Transform currentTransform, Vector2 targetPosition)
	{
		return Vector2.Lerp(currentTransform.position, targetPosition, _lerpValue * Time.deltaTime);
	}

	public bool IsMoving(CameraController cameraController)
	{
		return !cameraController.IsTargetPositionAchieved();
	}

	public Vector2? ShouldUpdateTargetPosition(CameraController cameraController)
	{
		return null;
	}
}
