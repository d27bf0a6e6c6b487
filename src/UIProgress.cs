/*
 * Abstract base for progress views that are given a maximum, a target and a previous value.
 */
using UnityEngine;

public abstract class UIProgress : MonoBehaviour {

	public abstract void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false);

}
