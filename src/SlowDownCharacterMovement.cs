/*
 * Eases speed between a start and an end value. The ease follows how much of the camera-plane
 * distance to a target point remains, measured from the transform's position at construction.
 */
using UnityEngine;

public class SlowDownCharacterMovement : ICharacterMovement
{
	private float _startSpeed;

	private float _endSpeed;

	private Transform _transform;

	private Vector3 _endPosition;

	private float _totalDistance;

	public SlowDownCharacterMovement(float startSpeed, float endSpeed, Transform transform, Vector3 endPosition)
	{
		_startSpeed = startSpeed;
		_endSpeed = endSpeed;
		_transform = transform;
		_endPosition = endPosition;
		_totalDistance = Vector3.ProjectOnPlane(_endPosition - _transform.position, ResourceManager.GetSceneSettings().cameraPlaneNormal).magnitude;
	}

	public float GetCurrentSpeed()
	{
		// A missing or destroyed transform falls back to the start speed.
		if (_transform == null)
		{
			return _startSpeed;
		}
		Vector3 to = Vector3.ProjectOnPlane(_endPosition - _transform.position, ResourceManager.GetSceneSettings().cameraPlaneNormal);
		float magnitude = to.magnitude;
		float value = Mathf.InverseLerp(0f, _totalDistance, magnitude);
		// When speeding up with remaining fraction r, speed is start + (end - start)(1 - r^4).
		// Halfway, r = 0.5 already gives 93.75% of the change.
		if (_endSpeed > _startSpeed)
		{
			float t = Mathf.Pow(value, 4f);
			return Mathf.Lerp(_startSpeed, _endSpeed, 1f - t);
		}
		// When slowing down with progress p = 1 - r, speed is end + (start - end)(1 - p^4), so it
		// drops late. With start 4 and end 1, halfway gives 3.8125.
		float value2 = 1f - value;
		float t2 = 1f - Mathf.Pow(value2, 4f);
		return Mathf.Lerp(_endSpeed, _startSpeed, t2);
	}
}
