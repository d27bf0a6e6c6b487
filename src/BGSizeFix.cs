using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales a UI background to cover the canvas while keeping the sprite's aspect, clamping the
/// longer axis to the canvas.
/// </summary>
[RequireComponent(typeof(Image))]
public class BGSizeFix : MonoBehaviour
{
	[SerializeField]
	private bool _dontFixOnAwake;

	[SerializeField]
	private Canvas _canvas;

	public BGSizeFix()
	{
	}

	private void Awake()
	{
		if (!this._dontFixOnAwake)
		{
			this.FixSize();
		}
	}

	public void FixSize()
	{
		if (this._canvas == null)
		{
			// Falls back to the HUD canvas; its worldCamera must be set or the aspect read throws.
			this._canvas = MonoSingleton<LevelLoadController>.Instance.HUDCanvas;
		}
		RectTransform component = this._canvas.GetComponent<RectTransform>();
		RectTransform component2 = base.GetComponent<RectTransform>();
		Rect rect = base.GetComponent<Image>().sprite.rect;
		Vector2 vector = new Vector2(rect.width, rect.height);
		component2.sizeDelta = component.sizeDelta;
		// Screen aspect over sprite aspect, e.g. 16/9 screen and 4/3 sprite give 1.33, so the
		// image grows by 1.33 and the width is clamped to the canvas.
		float num = this._canvas.worldCamera.aspect / (vector.x / vector.y);
		if (num > 1f)
		{
			component2.sizeDelta *= num;
			if (component2.sizeDelta.x > component.sizeDelta.x)
			{
				component2.sizeDelta = new Vector2(component.sizeDelta.x, component2.sizeDelta.y);
			}
		}
		else if (num > 0f)
		{
			// A ratio at or below 1 grows the image by 1/num, then the height is clamped; a ratio
			// of 0 or less leaves the canvas size.
			component2.sizeDelta /= num;
			if (component2.sizeDelta.y > component.sizeDelta.y)
			{
				component2.sizeDelta = new Vector2(component2.sizeDelta.x, component.sizeDelta.y);
			}
		}
	}
}
