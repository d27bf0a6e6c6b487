/*
 * Coroutine wait that stays suspended while the camera controller reports it is moving to its
 * target. Unity checks keepWaiting each frame.
 */
using UnityEngine;

internal class CameraIsMovingToTargetYieldInstruction : CustomYieldInstruction
{
    private readonly CameraController _cameraController;

    public CameraIsMovingToTargetYieldInstruction(CameraController cameraController)
    {
        _cameraController = cameraController;
    }

    public override bool keepWaiting
    {
        get { return _cameraController.IsMovingToTarget; }
    }
}
