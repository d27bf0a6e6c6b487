/*
 * Sets a sprite at native size and moves the image by minus its pivot in reference pixels,
 * mirrored when scale is negative; ignoreX/ignoreY keep an axis unchanged. For example, pivot x 40
 * at 50 pixels per unit gives x = -80.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageWithAnchor : MonoBehaviour {
    public bool ignoreX = false;
    public bool ignoreY = false;

    public void SetSprite(Sprite sprite) {
        var image = GetComponent<Image>();

        image.sprite = sprite;
        image.SetNativeSize();

        var rt = transform as RectTransform;
        var scale = UIConstants.REFERENCE_PIXELS_PER_UNIT/sprite.pixelsPerUnit;
        var x = ignoreX ? rt.anchoredPosition.x : -Mathf.Sign(rt.localScale.x)*sprite.pivot.x*scale;
        var y = ignoreY ? rt.anchoredPosition.y : -Mathf.Sign(rt.localScale.y)*sprite.pivot.y*scale;
        
        rt.anchoredPosition = new Vector2(x, y);
    }
}
