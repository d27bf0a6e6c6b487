/*
 * Turns a movement vector into a yaw that faces along the motion. The old system flattens the
 * vector to horizontal and looks along it; otherwise the vector's camera-plane projection is
 * mapped onto the character plane.
 */
using UnityEngine;

public class ForwardMovementDirection : ICharacterMovementDirection
{
	public Quaternion GetLookRotation(Transform t, Vector3 v3)
	{
		SceneSettings sceneSettings = ResourceManager.GetSceneSettings();
		if (sceneSettings.oldSystem)
		{
			v3.y = 0f;
			Quaternion result = t.localRotation;
			// Zero or near-zero input keeps the current local rotation.
			if (v3.sqrMagnitude > Mathf.Epsilon)
			{
				result = Quaternion.LookRotation(v3);
			}
			return result;
		}
		Vector3 proj = Vector3.ProjectOnPlane(v3, sceneSettings.cameraPlaneNormal);
		// The plane's normal is perpendicular to both the projection and the camera normal.
		// Crossing it with the character normal yields a heading that lies in the character plane.
		Plane plane = new Plane(Vector3.zero, proj, sceneSettings.cameraPlaneNormal);
		Vector3 normal = plane.normal;
		Vector3 from = Vector3.Cross(normal, sceneSettings.characterPlaneNormal);
		Quaternion result2 = t.localRotation;
		if (proj.sqrMagnitude > Mathf.Epsilon)
		{
			float num = Vector3.SignedAngle(sceneSettings.characterLookVector, from, sceneSettings.characterPlaneNormal);
			result2 = Quaternion.Euler(0f, num, 0f);
		}
		return result2;
	}
}
