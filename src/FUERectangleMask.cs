/*
 * Each frame, passes a UI rect's screen center, pixel size and corner rounding to the target
 * image's material, so its rounded-rectangle mask tracks the rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class FUERectangleMask : MonoBehaviour
{
    public Image targetImage;
    public RectTransform rectangleRect;

    public float roundingValue;

    Canvas _cachedCanvas;

    void Start()
    {
        _cachedCanvas = UIMainController.Instance.GetComponent<Canvas>();
    }

    void Update()
    {
        var screenPoint = RectTransformUtility.WorldToScreenPoint(_cachedCanvas.worldCamera, rectangleRect.position);

        float xOnScreen = screenPoint.x;
        float yOnScreen = screenPoint.y;

        // Size comes from sizeDelta in canvas units scaled to pixels, e.g. 300 by 100 at scale 2
        // gives 600 by 200.
        float width = rectangleRect.sizeDelta.x * _cachedCanvas.scaleFactor;
        float height = rectangleRect.sizeDelta.y * _cachedCanvas.scaleFactor;

        targetImage.material.SetFloat("_RectCenterX", xOnScreen);
        targetImage.material.SetFloat("_RectCenterY", yOnScreen);
        targetImage.material.SetFloat("_RectWidth", width);
        targetImage.material.SetFloat("_RectHeight", height);
        // Rounding is scaled the same way, so corners keep their look at any canvas scale.
        targetImage.material.SetFloat("_RoundingValue", roundingValue * _cachedCanvas.scaleFactor);
    }
}
