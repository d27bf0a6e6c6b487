/*
 * Places a photo fragment at its source's point coordinates and shows the fragment's sprite at
 * native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPhotoFragment : UIObject<PhotoFragment>
{
    public Image fragmentImage;

    public void UpdateFragment()
    {
        var rt = transform as RectTransform;

        rt.anchoredPosition = new Vector2(Origin.PointX, Origin.PointY);
        fragmentImage.sprite = Origin.Sprite;
        fragmentImage.SetNativeSize();
    }
}
