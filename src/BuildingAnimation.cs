/*
 * Base for building animations that react to a click through AnimateClick.
 */
using UnityEngine;

public abstract class BuildingAnimation : MonoBehaviour
{
	public abstract void AnimateClick();
}
