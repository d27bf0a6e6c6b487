/*
 * Eases zoom toward the target by the fraction lerpValue × deltaTime per call; Mathf.Lerp clamps
 * that fraction at 1.
 */
using UnityEngine;

public class LerpCameraZoom : ICameraZoom
{
	float _lerpValue;

	public LerpCameraZoom(float lerpValue)
	{
		_lerpValue = lerpValue;
	}

	public float Zoom(float currentZoom, float targetZoom)
	{
		return Mathf.Lerp(currentZoom, targetZoom, _lerpValue * Time.deltaTime);
	}
}
