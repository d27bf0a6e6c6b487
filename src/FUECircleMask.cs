/*
 * Feeds a circle mask shader the on-screen center and radius of a UI rect each frame, so the
 * target image's material places its hole over that rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class FUECircleMask : MonoBehaviour
{
    public Image targetImage;
    public RectTransform circleRect;

    Canvas _cachedCanvas;

    void Start()
    {
        _cachedCanvas = UIMainController.Instance.GetComponent<Canvas>();
    }

    void Update()
    {
        var screenPoint = RectTransformUtility.WorldToScreenPoint(_cachedCanvas.worldCamera, circleRect.position);

        float xOnScreen = screenPoint.x;
        float yOnScreen = screenPoint.y;

        // The radius is half the rect width in canvas units times the canvas scale, e.g. width 200
        // at scale 1.5 gives 150 pixels.
        float radAtScreen = circleRect.rect.width * _cachedCanvas.scaleFactor * 0.5f;

        targetImage.material.SetFloat("_CircleCenterX", xOnScreen);
        targetImage.material.SetFloat("_CircleCenterY", yOnScreen);
        targetImage.material.SetFloat("_CircleRadius", radAtScreen);
    }
}
