/*
 * Camera move strategy: steps toward a target, reports motion, and returns a nullable new target.
 */
using UnityEngine;

public interface ICameraMovement
{
    Vector2 Move(Transform currentTransform, Vector2 targetPosition);
    bool IsMoving(CameraController cameraController);
    Vector2? ShouldUpdateTargetPosition(CameraController cameraController);
}
