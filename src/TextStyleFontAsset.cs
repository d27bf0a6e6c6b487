/*
 * Applies fontAsset and material to the text. When useFallback is set and the bundle named
 * bundleName isn't loaded yet, the fallback font and material are applied instead.
 */
using UnityEngine;
using TMPro;

public class TextStyleFontAsset : TextStyleBase
{
	public TMP_FontAsset fontAsset;
	public Material material;

	public bool useFallback;
	public TMP_FontAsset fallbackFontAsset;
	public Material fallbackMaterial;
	public bool rightToLeftText;

	public string bundleName;
    
	private Material _editorMaterial;

	public override void ApplyStyle(TMP_Text textElement)
	{
        if (useFallback)
        {
            if (!IsFontBundlesLoaded())
            {
                ApplyFont(textElement, fallbackFontAsset, fallbackMaterial);
                return;
            }
            else
            {
                // Once the bundle is loaded, a material without a main texture gets the font's
                // atlas assigned before it is applied.
                if (material.mainTexture == null)
                {
                    material.mainTexture = fontAsset.atlas;
                }
            }
        }

        ApplyFont(textElement, fontAsset, material);
	}

    private void ApplyFont(TMP_Text textElement, TMP_FontAsset pFontAsset, Material pMat)
    {
        textElement.font = pFontAsset;
        // A null material leaves the text's current font material in place.
        if (pMat != null)
        {
            textElement.fontMaterial = pMat;
        }
    }

    private bool IsFontBundlesLoaded()
    {
        // HasInstance is checked first, so Instance is read only when a loader already exists.
        return MonoSingleton<AssetBundlesLoader>.HasInstance && MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(bundleName);
    }
}
