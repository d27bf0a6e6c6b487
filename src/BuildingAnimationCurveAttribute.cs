/*
 * Property attribute carrying a label and a curve color for the field it marks.
 */
using UnityEngine;

public class BuildingAnimationCurveAttribute : PropertyAttribute
{
	public string label;

	public CurveColor color;

	public BuildingAnimationCurveAttribute()
	{
	}
}
