/*
 * Keeps a UI element over a point in the world. Each Update converts the target's position plus
 * offset to screen space. It then scales that point to the parent rect and can clamp it inside a
 * borders rect. The camera is cached in Awake. Subclasses can add scaling by the camera's
 * orthographic size and can toggle the border clamp.
 */
using UnityEngine;

public class UIMapAttachedElement : MonoBehaviour
{
	public RectTransform parentRectTransform;
	public RectTransform bordersRectTransform;
	public RectTransform elementRectTransform;

	/// <summary>
	/// True only when bordersRectTransform is assigned; EnableBordedsRect keeps the same rule.
	/// </summary>
	private bool _useBordersRect;

	/// <summary>
	/// Public, so it can be assigned in the inspector; Awake overwrites it when a GameController
	/// exists.
	/// </summary>
	public CameraController _cachedCameraController;

	private Transform _targetTransform;
	private Vector3 _offset;

	private void Awake()
	{
		// Without a GameController it returns before caching, so the border clamp stays off and
		// positioning relies on any camera assigned in the inspector.
		if (MonoSingleton<GameController>.Instance == null)
		{
			return;
		}

		_cachedCameraController = MonoSingleton<GameController>.Instance.GetMainCamera();
		_useBordersRect = bordersRectTransform != null;
	}

	protected void EnableBordedsRect(bool value)
	{
		_useBordersRect = value && bordersRectTransform != null;
	}

	/// <summary>
	/// The position is updated right away, so the element does not wait a frame in its old place.
	/// </summary>
	public void SetTarget(Transform targetTransform, Vector3 offset = default(Vector3))
	{
		_targetTransform = targetTransform;
		_offset = offset;
		UpdatePosition();
	}

	protected Vector3 GetMapPosition()
	{
		// With a target, the offset is relative to it; without one, the offset is the world
		// position itself.
		return _targetTransform != null ? _targetTransform.position + _offset : _offset;
	}

	protected virtual void UpdateState()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		// Skipped silently until a camera and a parent rect are available.
		if (_cachedCameraController == null || _cachedCameraController.MainCamera == null || parentRectTransform == null)
		{
			return;
		}

		var screenPoint = _cachedCameraController.MainCamera.WorldToScreenPoint(GetMapPosition());
		var rectTransform = transform as RectTransform;
		var parentRect = parentRectTransform.rect;

		if (rectTransform == null)
		{
			return;
		}

		// Maps screen pixels to parent-rect units. For example, with a parent 1080 wide on a
		// 2160-pixel screen, a screen x of 540 gives an anchored x of 270.
		rectTransform.anchoredPosition = new Vector2(parentRect.width * screenPoint.x / Screen.width,
			parentRect.height * screenPoint.y / Screen.height);

		if (_useBordersRect)
		{
			var bordersRect = bordersRectTransform.rect;
			var elementRect = elementRectTransform.rect;

			// The upper bound subtracts the element width so the whole element stays inside. For
			// example, with offsetMin.x 20, a borders width of 500 and an element width of 100, x
			// is clamped to between 20 and 420.
			float x = Mathf.Clamp(rectTransform.anchoredPosition.x, bordersRectTransform.offsetMin.x,
				bordersRectTransform.offsetMin.x + bordersRect.width - elementRect.width);
			float y = Mathf.Clamp(rectTransform.anchoredPosition.y, bordersRectTransform.offsetMin.y,
				bordersRectTransform.offsetMin.y + bordersRect.height - elementRect.height);

			rectTransform.anchoredPosition = new Vector2(x, y);
		}
	}

	protected void UpdateScale(float multiplier)
	{
		if (_cachedCameraController == null)
		{
			return;
		}

		float orthographicSize = _cachedCameraController.MainCamera.orthographicSize;
		var rectTransform = transform as RectTransform;
		// Scale is inverse to the orthographic size. For example, with a multiplier of 2 and a
		// size of 4, the x and y scale become 0.5.
		rectTransform.localScale = new Vector3(multiplier * (1f / orthographicSize), multiplier * (1f / orthographicSize));
	}

	public virtual void Update()
	{
		// Virtual, so subclasses can extend the per-frame update through UpdateState.
		UpdateState();
	}
}
