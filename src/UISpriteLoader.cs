using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads an image's sprite from an asset bundle ahead of the window being shown.
/// </summary>
public class UISpriteLoader : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private string _bundleName = "commonresources";
    [SerializeField] private string _folder;
    [SerializeField] private string _spriteName;

    public void LoadSprite()
    {
        Sprite sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>(_bundleName, _folder, _spriteName, "png", false);
        if (sprite != null)
        {
            _image.sprite = sprite;
        }
    }
}
