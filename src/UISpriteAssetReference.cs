/*
 * Puts the sprite named by MainInfo onto the Image, and Clear sets it back to null. When the Image
 * or the sprite is missing, loading logs an error and keeps the existing sprite.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class UISpriteAssetReference : BaseAssetReference
{

    private Image m_Image;

    /// <summary>
    /// Lazily caches the Image. LoadObject and Clear fetch it again rather than using this
    /// property.
    /// </summary>
    public Image Image
    {
        get
        {
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
            }
            return m_Image;
        }
    }

    public override bool NeedLoad()
    {
        return true;
    }

    public override void LoadObject()
    {
        Image image = GetComponent<Image>();
        if (image == null)
        {
            Debug.LogError("image component is null");
            return;
        }

        Sprite sprite = this.GetAssetObject<Sprite>();
        // A failed lookup keeps the existing sprite; only Clear sets it to null.
        if (sprite == null)
        {
            Debug.LogError("sprite is null", gameObject);
            return;
        }

        image.sprite = sprite;
    }



    public override void Clear()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = null;
        }
    }

    public override AssetType GetAssetType()
    {
        return AssetType.Sprite;
    }
}
