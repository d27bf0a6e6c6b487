/*
 * Camera limit strategy: Init with the controller, Update, and clamp target positions.
 */
using UnityEngine;

public interface ICameraConstraints
{
    void Init(CameraController cc);
    void Update();
    Vector2 ClampTargetPosition(Vector2 position);
}
