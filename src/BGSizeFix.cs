/*
 * Sizes a background image to cover the canvas while keeping the sprite's proportions, either on
 * Awake or when FixSize is called. It starts from the canvas size and scales it by the ratio of
 * camera aspect to sprite aspect, then clamps the side that grew past the canvas.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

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
			// Falls back to the level-load controller's HUD canvas when no canvas was assigned.
			this._canvas = MonoSingleton<LevelLoadController>.Instance.HUDCanvas;
		}
		RectTransform canvasRect = this._canvas.GetComponent<RectTransform>();
		RectTransform imageRect = base.GetComponent<RectTransform>();
		Rect rect = base.GetComponent<Image>().sprite.rect;
		Vector2 spriteSize = new Vector2(rect.width, rect.height);
		imageRect.sizeDelta = canvasRect.sizeDelta;
		// For example, a 16:9 camera (about 1.78) over a 4:3 sprite (about 1.33) gives about 1.33,
		// so both sides grow by that factor and the width is clamped to the canvas width.
		float aspectRatio = this._canvas.worldCamera.aspect / (spriteSize.x / spriteSize.y);
		if (aspectRatio > 1f)
		{
			imageRect.sizeDelta *= aspectRatio;
			if (imageRect.sizeDelta.x > canvasRect.sizeDelta.x)
			{
				imageRect.sizeDelta = new Vector2(canvasRect.sizeDelta.x, imageRect.sizeDelta.y);
			}
		}
		else if (aspectRatio > 0f)
		{
			// A ratio at or below 1 grows the image by 1/aspectRatio, then the height is clamped; a
			// ratio of 0 or less leaves the canvas size.
			imageRect.sizeDelta /= aspectRatio;
			if (imageRect.sizeDelta.y > canvasRect.sizeDelta.y)
			{
				imageRect.sizeDelta = new Vector2(imageRect.sizeDelta.x, canvasRect.sizeDelta.y);
			}
		}
	}
}
