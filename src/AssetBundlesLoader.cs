using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset bundles of the game. A bundle is the folder Resources/Bundles/{bundle name}: loading one
/// takes a frame (one without a folder fails) and makes its assets available, by name at its top or by their asset path
/// ("Assets/Ui/Shop.prefab" is Ui/Shop in it). The bundle lists (server and built-in) give versions.
/// </summary>
public class AssetBundlesLoader : MonoSingleton<AssetBundlesLoader>
{
    private const string BundlesFolder = "Bundles/";
    private const string SettingsBundle = "settings";
    private const string CacheFile = "bundles_cache.txt";

    private static string CachePath => Path.Combine(Application.persistentDataPath, CacheFile);

    public event Action<string> OnAssetBundleLoad;

    private readonly Dictionary<string, BundleParams> _bundleParams = new Dictionary<string, BundleParams>();
    private readonly Dictionary<string, BundleParams> _streamingAssetsParams = new Dictionary<string, BundleParams>();
    private readonly Dictionary<string, int> _loadedVersions = new Dictionary<string, int>();
    private readonly Dictionary<string, List<Action<bool>>> _loading = new Dictionary<string, List<Action<bool>>>();
    private Dictionary<string, int> _cachedVersions;

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The name of the sprite mapper asset inside a location bundle.
    /// </summary>
    public static string GetMapperName(string bundleName)
    {
        return bundleName.RemoveBundleVariant() + "_mapper";
    }

    public void AddBundleParams(BundleParams bundleParams)
    {
        _bundleParams[bundleParams.name] = bundleParams;
    }

    public void ClearBundleParams()
    {
        _bundleParams.Clear();
    }

    public void AddStreamingAssetsParams(BundleParams bundleParams)
    {
        _streamingAssetsParams[bundleParams.name] = bundleParams;
    }

    public void ClearStreamingAssetsParams()
    {
        _streamingAssetsParams.Clear();
    }

    public List<string> GetServerBundlesNames()
    {
        return _bundleParams.Keys.ToList();
    }

    /// <summary>
    /// The server's entry for the bundle, else the built-in one, else an entry of version 0.
    /// </summary>
    public BundleParams GetServerBundleParams(string bundleName)
    {
        BundleParams bundleParams;
        if (_bundleParams.TryGetValue(bundleName, out bundleParams) || _streamingAssetsParams.TryGetValue(bundleName, out bundleParams))
        {
            return bundleParams;
        }
        return new BundleParams { name = bundleName };
    }

    public int GetBundleFullVersion(string bundleName)
    {
        return GetServerBundleParams(bundleName).fullVersion;
    }

    /// <summary>
    /// True when a bundle built into the game is newer than the server's list says.
    /// </summary>
    public bool IsServerBundlesOutdated()
    {
        return _streamingAssetsParams.Values.Any(x =>
        {
            BundleParams server;
            return _bundleParams.TryGetValue(x.name, out server) && server.fullVersion < x.fullVersion;
        });
    }

    public bool IsBundlesDisabled()
    {
        return ResourceManager.GetGeneralSettings().disableBundles;
    }

    /// <summary>
    /// True when the bundle was loaded on this device before at the version the lists give now.
    /// </summary>
    public bool IsBundleCached(string bundleName)
    {
        int version;
        return GetCachedVersions().TryGetValue(bundleName, out version) && version == GetBundleFullVersion(bundleName);
    }

    public bool IsAssetBundleLoaded(string bundleName)
    {
        return _loadedVersions.ContainsKey(bundleName);
    }

    public bool IsAssetBundleLoaded(string bundleName, out int version)
    {
        return _loadedVersions.TryGetValue(bundleName, out version);
    }

    public float GeBundleLoadingProgress(string bundleName)
    {
        return IsAssetBundleLoaded(bundleName) ? 1f : 0f;
    }

    /// <summary>
    /// Loads the bundle over the next frame, then calls back every caller waiting for it and, once
    /// loaded, raises OnAssetBundleLoad; a bundle already loaded or loading is not loaded twice.
    /// </summary>
    public void LoadAssetBundle(string bundleName, bool withDependencies, Action<bool> callback, BundleLoadType loadType)
    {
        if (IsAssetBundleLoaded(bundleName))
        {
            callback?.Invoke(true);
            return;
        }
        List<Action<bool>> callbacks;
        if (_loading.TryGetValue(bundleName, out callbacks))
        {
            callbacks.Add(callback);
            return;
        }
        _loading[bundleName] = new List<Action<bool>> { callback };
        StartCoroutine(Load(bundleName));
    }

    public void UnloadAssetBundle(string bundleName, bool unloadAllObjects)
    {
        _loadedVersions.Remove(bundleName);
        if (unloadAllObjects)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    public T GetBundleAssetByName<T>(string bundleName, string assetName, bool silent = false) where T : UnityEngine.Object
    {
        if (!IsAssetBundleLoaded(bundleName))
        {
            if (!silent)
            {
                Debug.LogErrorFormat("Bundle {0} is not loaded (asset {1})", bundleName, assetName);
            }
            return null;
        }
        T asset = Resources.Load<T>(BundlesFolder + bundleName + "/" + assetName);
        if (asset == null && !silent)
        {
            Debug.LogErrorFormat("Asset {0} not found in bundle {1}", assetName, bundleName);
        }
        return asset;
    }

    public T GetBundleAsset<T>(string bundleName, string assetPath, bool silent = false) where T : UnityEngine.Object
    {
        string path = assetPath.StartsWith("Assets/") ? assetPath.Substring("Assets/".Length) : assetPath;
        string extension = Path.GetExtension(path);
        return GetBundleAssetByName<T>(bundleName, path.Substring(0, path.Length - extension.Length), silent);
    }

    public T GetResourceAsset<T>(string bundleName, string folder, string assetName, string extension = null, bool silent = false) where T : UnityEngine.Object
    {
        return GetBundleAssetByName<T>(bundleName, folder + "/" + assetName, silent);
    }

    /// <summary>
    /// A settings asset; with no bundle given, from the settings bundle.
    /// </summary>
    public T GetSettingsAsset<T>(string bundleName, string folder, string assetName, string extension) where T : UnityEngine.Object
    {
        return GetBundleAssetByName<T>(bundleName ?? SettingsBundle, string.IsNullOrEmpty(folder) ? assetName : folder + "/" + assetName);
    }

    public TextAsset GetSettingsXMLAsset(string bundleName, string assetName)
    {
        return GetSettingsAsset<TextAsset>(bundleName, null, assetName, "xml");
    }

    private IEnumerator Load(string bundleName)
    {
        yield return null;
        List<Action<bool>> callbacks = _loading[bundleName];
        _loading.Remove(bundleName);
        bool loaded = Directory.Exists(Path.Combine(Application.dataPath, "Resources", BundlesFolder + bundleName));
        if (loaded)
        {
            _loadedVersions[bundleName] = GetBundleFullVersion(bundleName);
            SetCached(bundleName, _loadedVersions[bundleName]);
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log("Bundle loaded: " + bundleName);
            }
        }
        else
        {
            Debug.LogError("Bundle not found: " + bundleName);
        }
        foreach (Action<bool> callback in callbacks)
        {
            callback?.Invoke(loaded);
        }
        if (loaded)
        {
            OnAssetBundleLoad?.Invoke(bundleName);
        }
    }

    // The versions of the bundles loaded on this device, kept in its data folder as "name version" lines.
    private Dictionary<string, int> GetCachedVersions()
    {
        if (_cachedVersions == null)
        {
            _cachedVersions = File.Exists(CachePath)
                ? File.ReadAllLines(CachePath).Select(x => x.Split(' ')).Where(x => x.Length == 2).ToDictionary(x => x[0], x => int.Parse(x[1]))
                : new Dictionary<string, int>();
        }
        return _cachedVersions;
    }

    private void SetCached(string bundleName, int version)
    {
        GetCachedVersions()[bundleName] = version;
        File.WriteAllLines(CachePath, _cachedVersions.Select(x => x.Key + " " + x.Value));
    }
}
