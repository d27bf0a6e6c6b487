/*
 * Maps languages to font assets and to the asset bundles holding their atlas textures, and fills a
 * font's missing atlas from its bundle once that bundle is loaded. TryLoadFontTextures looks up
 * the bundle name, checks the bundle loader, then loads the texture for the first matching entry.
 * GetEditorMaterial separately keeps one clone per source material.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FontTexturesLoader : ScriptableObject
{
    [SerializeField]
    private LanguageFont[] _languageFonts;

    /// <summary>
    /// Keyed by the source material's instance ID; entries live only in memory for this object's
    /// lifetime and are not serialized.
    /// </summary>
    private Dictionary<int, Material> _editorMaterials = new Dictionary<int, Material>();

    public static void TryLoadFontTextures(LanguageCode langCode)
    {
        FontTexturesLoader fontTextureLoader = ResourceManager.GetFontTextureLoader();
        string bundleName = fontTextureLoader.GetBundleNameByLanguageCode(langCode);
        // A language with no entry does nothing.
        if (bundleName == null)
        {
            return;
        }

        // When the loader singleton is absent or the bundle is not loaded yet, the call has no
        // effect.
        if (MonoSingleton<AssetBundlesLoader>.HasInstance &&
            MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(bundleName))
        {
            fontTextureLoader.LoadFontTextures(langCode);
        }
    }

    private void LoadFontTextures(LanguageCode langCode)
    {
        for (int i = 0, count = _languageFonts.Length; i < count; i++)
        {
            // Only the first entry for a language is used; later duplicates are ignored.
            if (_languageFonts[i].langCode == langCode)
            {
                _languageFonts[i].LoadFontTexture();
                return;
            }
        }
    }

    public string GetBundleNameByLanguageCode(LanguageCode langCode)
    {
        for (int i = 0, count = _languageFonts.Length; i < count; i++)
        {
            if (_languageFonts[i].langCode == langCode)
            {
                return _languageFonts[i].bundleName;
            }
        }
        return null;
    }

    public Material GetEditorMaterial(Material material)
    {
        int id = material.GetInstanceID();

        // The first call per material makes the clone; later calls return that same instance, so
        // changes to it carry over.
        if (!_editorMaterials.ContainsKey(id))
        {
            _editorMaterials.Add(id, Instantiate(material));
        }

        return _editorMaterials[id];
    }

    [System.Serializable]
    private struct LanguageFont
    {
        public LanguageCode langCode;
        public TMP_FontAsset fontAsset;
        public string bundleName;
        public string textureName;

        public void LoadFontTexture()
        {
            // An atlas already set is kept, so repeated calls load the texture at most once.
            if (fontAsset.atlas == null)
            {
                fontAsset.atlas = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Texture2D>(bundleName, textureName, false);
            }
        }
    }
}
