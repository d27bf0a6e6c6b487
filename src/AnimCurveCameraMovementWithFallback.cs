/*
 * Plays the inherited curve movement until its normalized time passes 1, then hands every later
 * Move call to the fallback movement, so another behaviour can take over after the curve.
 */
using UnityEngine;

public class AnimCurveCameraMovementWithFallback : AnimCurveCameraMovement
{
	ICameraMovement _fallbackMovement;

	public AnimCurveCameraMovementWithFallback(
		Vector2 startPosition,
		AnimationCurve curve,
		ICameraMovement fallbackMovement,
		float durationMultiplier = 1f)
		: base(startPosition, curve, durationMultiplier)
	{
		_fallbackMovement = fallbackMovement;
	}

	public override Vector2 Move(Transform currentTransform, Vector2 targetPosition)
	{
		if (IsCurveEnded())
			return _fallbackMovement.Move(currentTransform, targetPosition);

		return base.Move(currentTransform, targetPosition);
	}
}
