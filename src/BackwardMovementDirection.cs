/*
 * Turns a movement vector into a yaw that faces away from the motion. It computes the same
 * in-plane heading as the forward direction, then subtracts 180 degrees.
 */
using UnityEngine;

public class BackwardMovementDirection : ICharacterMovementDirection
{
	public Quaternion GetLookRotation(Transform t, Vector3 v3)
	{
		SceneSettings sceneSettings = ResourceManager.GetSceneSettings();
		Vector3 proj = Vector3.ProjectOnPlane(v3, sceneSettings.cameraPlaneNormal);
		Plane plane = new Plane(Vector3.zero, proj, sceneSettings.cameraPlaneNormal);
		Vector3 normal = plane.normal;
		Vector3 from = Vector3.Cross(normal, sceneSettings.characterPlaneNormal);
		Quaternion result = t.localRotation;
		// A near-zero projection has no heading, so the current local rotation is kept.
		if (proj.sqrMagnitude > Mathf.Epsilon)
		{
			float num = Vector3.SignedAngle(sceneSettings.characterLookVector, from, sceneSettings.characterPlaneNormal);
			result = Quaternion.Euler(0f, num - 180f, 0f);
		}
		return result;
	}
}
