using DG.Tweening;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hint image over the board (the swap booster shows where the selected chip can go): it fades
/// in and shrinks to its size at a screen point (Resources/Match3/SwapMasks/Mask&lt;name&gt;).
/// </summary>
public class UIImageMaskController : MonoBehaviour
{
    [SerializeField] private Image _image;

    /// <summary>Turn of the image in degrees; ApplyParams puts it on.</summary>
    public float rotation;

    public void ApplyParams()
    {
        transform.localRotation = Quaternion.Euler(0, 0, rotation);
    }

    public static UIImageMaskController Create(string maskName, Vector3 screenPosition, float fadeDuration, float alpha,
        float startScale, float endScale, float scaleDuration)
    {
        var prefab = Resources.Load<UIImageMaskController>("Match3/SwapMasks/Mask" + maskName);
        var mask = Instantiate(prefab, LevelLoadController.Instance.HUDCanvas.transform, false);
        mask.transform.position = screenPosition;
        mask.transform.localScale = Vector3.one * startScale;
        mask.transform.DOScale(endScale, scaleDuration);
        var color = mask._image.color;
        color.a = 0;
        mask._image.color = color;
        mask._image.DOFade(alpha, fadeDuration);
        return mask;
    }
}
