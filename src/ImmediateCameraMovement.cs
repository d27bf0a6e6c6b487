/*
 * Camera movement that jumps straight to the target on each call and reports moving until the
 * controller says the target position is reached.
 */
using UnityEngine;

public class ImmediateCameraMovement : ICameraMovement
{
	public Vector2 Move(Transform currentTransform, Vector2 targetPosition)
	{
		return targetPosition;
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
