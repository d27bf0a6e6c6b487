/*
 * Computes a look rotation for a transform from a vector.
 */
using UnityEngine;

public interface ICharacterMovementDirection
{
    Quaternion GetLookRotation(Transform t, Vector3 v3);
}
