/*
 * Bundle task for a location that must be shown: it requests the bundle with dependencies, and
 * once the bundle is loaded it hands each registered location asset its object and fills the
 * part's sprite renderers. Do is called again after the load event, and only that second pass
 * completes the task.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLocationAssetsTask : BaseBundleAssetTask
{
	public LoadLocationAssetsTask(string bundleName)
		: base(bundleName)
	{
	}

	public override bool IsLoadingScreenRequeired()
	{
		return !MonoSingleton<AssetBundlesLoader>.Instance.IsBundleCached(base.BundleName);
	}

	public override void Do()
	{
		// When the bundle is not loaded yet, this only requests it and leaves the task incomplete;
		// the controller calls Do again when the bundle-loaded event arrives.
		if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(base.BundleName))
		{
			PutGameObjects();
			return;
		}
		MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(base.BundleName, withDependencies: true, null, BundleLoadType.Location);
	}

	private void PutGameObjects()
	{
		string mapperName = AssetBundlesLoader.GetMapperName(base.BundleName);
		foreach (BaseLocationAsset locationAsset in _locationAssets)
		{
			UnityEngine.Object obj;
			switch (locationAsset.GetLoadAssetType())
			{
			case BaseLocationAsset.LoadAssetType.GameObject:
				obj = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>(base.BundleName, locationAsset.GetAssetName(), true);
				break;
			case BaseLocationAsset.LoadAssetType.Sprite:
				// Sprites come either straight from the bundle by name or from the bundle's sprite
				// mapper asset; a missing mapper gives null, which PutObject then receives.
				if (ResourceManager.GetGeneralSettings().oldSpriteLoadingMode)
				{
					obj = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>(base.BundleName, locationAsset.GetAssetName(), true);
				}
				else
				{
					LocationSpriteMapper bundleAssetByName = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<LocationSpriteMapper>(base.BundleName, mapperName, true);
					obj = ((bundleAssetByName != null) ? bundleAssetByName.GetSpriteByName(locationAsset.GetAssetName()) : null);
				}
				break;
			default:
				obj = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<UnityEngine.Object>(base.BundleName, locationAsset.GetFullPath(), true);
				break;
			}
			locationAsset.PutObject(obj);
		}
		// _part stays the default struct with a null list when no part was set, so tasks without a
		// location part skip this.
		if (_part.sprites != null)
		{
			LocationSpriteMapper bundleAssetByName2 = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<LocationSpriteMapper>(base.BundleName, mapperName, true);
			for (int i = 0; i < _part.sprites.Count; i++)
			{
				LocationAssetsHolder.LocationSprites locationSprites = _part.sprites[i];
				string spritePath = locationSprites.spritePath;
				UnityEngine.Object @object = ((bundleAssetByName2 != null) ? bundleAssetByName2.GetSpriteByName(spritePath) : null);
				for (int j = 0; j < _part.sprites[i].spriteRenderers.Count; j++)
				{
					LocationAssetsHolder.LocationSprites locationSprites2 = _part.sprites[i];
					SpriteRenderer spriteRenderer = locationSprites2.spriteRenderers[j];
					// Tiled renderers keep their configured size, so it is saved and restored
					// around the sprite change.
					if (spriteRenderer.drawMode == SpriteDrawMode.Tiled)
					{
						Vector2 size = spriteRenderer.size;
						spriteRenderer.sprite = @object as Sprite;
						spriteRenderer.size = size;
					}
					else
					{
						spriteRenderer.sprite = @object as Sprite;
					}
				}
			}
		}
		base.IsCompleted = true;
	}
}
