/*
 * Holds movement and zoom flags that concrete input controllers set for other code to read.
 */
using UnityEngine;

public abstract class BaseInputController : MonoBehaviour
{
	public bool MovingUp;
	public bool MovingDown;
	public bool MovingRight;
	public bool MovingLeft;
	public bool ZoomIn;
	public bool ZoomOut;
}
