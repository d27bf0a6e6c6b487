/*
 * Sets isOn from Unity's visibility callbacks, which fire only for a renderer on the same object.
 */
using UnityEngine;

public class VisibleMesh : MonoBehaviour
{
	public bool isOn;

	public VisibleMesh()
	{
	}

	private void OnBecameVisible()
	{
		this.isOn = true;
	}

	private void OnBecameInvisible()
	{
		this.isOn = false;
	}
}
