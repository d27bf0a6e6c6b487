using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives an image of a window the sprite of the current thematic skin.
/// </summary>
public class UIBaseWindowStyle : MonoBehaviour
{
    [Serializable]
    public class SkinSprite
    {
        public string skinName;
        public Sprite sprite;
    }

    [SerializeField] private Image _image;
    [SerializeField] private SkinSprite[] _sprites = new SkinSprite[0];

    /// <summary>
    /// A skin with no sprite listed keeps the image as it is.
    /// </summary>
    public void ApplyStyle()
    {
        string skinName = ResourceManager.GetGameSettings().GetCurrentTematicSkinName();
        SkinSprite skin = Array.Find(_sprites, x => x.skinName == skinName);
        if (skin != null)
        {
            _image.sprite = skin.sprite;
        }
    }
}
