/*
 * Reads the camera plane normal from the scene settings returned by ResourceManager.
 */
using UnityEngine;

public static class CameraUtils
{
	public static Vector3 GetCameraPlaneNormal()
	{
		return ResourceManager.GetSceneSettings().cameraPlaneNormal;
	}
}
