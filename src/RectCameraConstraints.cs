/*
 * Clamps the camera target to the controller's visible rect, shrunk on each side by half the
 * current view so the view's edges stay inside the rect. Init must precede Update, and Update must
 * run before clamping to refresh the limits for the current zoom.
 */
using UnityEngine;

public class RectCameraConstraints : ICameraConstraints
{
	CameraController _cameraController;
	float _aspectRatio;
	Rect _currentCameraRectLimits;

	public void Init(CameraController cameraController)
	{
		_cameraController = cameraController;
		_aspectRatio = (float)Screen.width / Screen.height;
	}

	public void Update()
	{
		var halfSize = new Vector2(
			_cameraController.MainCamera.orthographicSize * _aspectRatio,
			_cameraController.MainCamera.orthographicSize);

		// Example: visible rect (0,0,20,10) with half size (4,2) gives limits from (4,2) to
		// (16,8).
		_currentCameraRectLimits = new Rect(
			_cameraController.cameraVisibleRect.position + halfSize,
			_cameraController.cameraVisibleRect.size - halfSize * 2f);
	}

	public Vector2 ClampTargetPosition(Vector2 targetPosition)
	{
		// While dragging, every limit is widened by the tolerance, so the camera can overshoot by
		// that much.
		if (_cameraController.Drag)
		{
			float tolerance = _cameraController.maxToleranceForCameraMovement;
			float dragX = Mathf.Clamp(targetPosition.x, _currentCameraRectLimits.xMin - tolerance, _currentCameraRectLimits.xMax + tolerance);
			float dragY = Mathf.Clamp(targetPosition.y, _currentCameraRectLimits.yMin - tolerance, _currentCameraRectLimits.yMax + tolerance);
			return new Vector2(dragX, dragY);
		}

		float x = Mathf.Clamp(targetPosition.x, _currentCameraRectLimits.xMin, _currentCameraRectLimits.xMax);
		float y = Mathf.Clamp(targetPosition.y, _currentCameraRectLimits.yMin, _currentCameraRectLimits.yMax);
		return new Vector2(x, y);
	}
}
