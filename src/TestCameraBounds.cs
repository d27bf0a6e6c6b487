/*
 * Debug helper that, each frame, draws a line across the camera's orthographic view from its
 * bottom-left to its top-right corner, visible in the editor.
 */
using UnityEngine;

public class TestCameraBounds : MonoBehaviour
{
	[SerializeField]
	Camera _camera;

	void Update()
	{
		if (_camera == null)
			return;

		float height = 2f * _camera.orthographicSize;
		float width = height * _camera.aspect;
		var halfSize = new Vector2(width, height) * 0.5f;
		var min = (Vector2)_camera.transform.position - halfSize;
		var max = (Vector2)_camera.transform.position + halfSize;
		Debug.DrawLine(min, max);
	}
}
