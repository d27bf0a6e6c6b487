/*
 * Swaps in a font and material taken by name from the "fonts" asset bundle; while that bundle
 * isn't loaded or the font isn't found, the text keeps its current font.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextStyleBundleFontAsset : TextStyleBase
{
	public string fontAssetName;
	public string materialName;

	public override void ApplyStyle(TMP_Text textElement)
	{
        if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded("fonts"))
        {
            var tmpFont = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<TMP_FontAsset>("fonts", fontAssetName);
            if (tmpFont != null)
            {
                textElement.font = tmpFont;
                // The material is looked up only after the font was applied, and a missing
                // material leaves the current one in place.
                var tmpFontMaterial = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Material>("fonts", materialName);
                if (tmpFontMaterial != null)
                {
                    textElement.material = tmpFontMaterial;
                }
            }
        }
	}
}
