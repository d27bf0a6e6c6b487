/*
 * Movement whose speed is the value given at construction, unchanged afterwards.
 */
using UnityEngine;

public class ConstantSpeedCharacterMovement : ICharacterMovement
{
	private float _speed;

	public ConstantSpeedCharacterMovement(float speed)
	{
		_speed = speed;
	}

	public float GetCurrentSpeed()
	{
		return _speed;
	}
}
