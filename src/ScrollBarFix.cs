/*
 * Keeps a Scrollbar's handle size at zero after every frame and resets its value to 1 each time
 * the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBarFix : MonoBehaviour
{
	private const float DELAY = 0.01f;

	public Scrollbar scrollbar;

	private void Awake() {
		scrollbar.size = 0f;
	}

	private void OnEnable()
	{
		scrollbar.value = 1f;
	}

	private void LateUpdate() {
		scrollbar.size = 0f;
	}
}
