/*
 * Spins the object every frame by speedOfRotation per second along the forward direction, which is
 * read each time the object is enabled.
 */
using UnityEngine;

public class LoadingRotation : MonoBehaviour
{
	public float speedOfRotation;

	private Transform _transform;

	private Vector3 _rotVec;

	private void OnEnable()
	{
		_transform = GetComponent<Transform>();

		_rotVec = _transform.forward;
	}

	private void OnDisable()
	{
		_transform = null;
	}

	private void Update()
	{
		_transform.Rotate(_rotVec * Time.deltaTime * speedOfRotation);
	}
}
