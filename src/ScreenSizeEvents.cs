/*
 * On Start, leaves the RectTransform as is when the safe area spans nearly the full width;
 * otherwise it insets the horizontal anchors by 3.5% per side.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenSizeEvents : MonoBehaviour
{
	private RectTransform safeAreaEvent;

	private void Start() 
	{
		safeAreaEvent = transform as RectTransform;

		var safeArea = Screen.safeArea;
		var safeAreaEnd = safeArea.position + safeArea.size;
		
		// Within 1% of each edge counts as full width.
		if (safeArea.position.x / Screen.width <= 0.01f && safeAreaEnd.x / Screen.width >= 0.99f)
		{
			return;
		}
		
		safeAreaEvent.anchorMin  = new Vector2(0.035f, 0f);
		safeAreaEvent.anchorMax  = new Vector2(0.965f, 1f);
	}
}
