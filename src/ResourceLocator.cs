/*
 * Static lookup for prefabs. Types registered with a bundle name and resource path are
 * instantiated from asset bundles. Dialogs are instantiated by id from one of two DialogDataBase
 * assets, chosen by isFromRes. The matching database must be registered before any dialog lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceLocator
{

	private static Dictionary<object, PathForBundleLoad> _container = new Dictionary<object, PathForBundleLoad>();
	public static DialogDataBase DialogDataBaseSO;
	public static DialogDataBase DialogFromResSO;

	public static void Register<T>(string bundleName, string resourcePath)
	{
		UnRegister<T>();
		_container.Add(typeof(T), new PathForBundleLoad()
		{
			bundleName = bundleName,
			resourcePath = resourcePath
		});
	} 

	public static void RegisterFromResDialogs(DialogDataBase typeDialogs, System.Action onFinish = null)
	{
		DialogFromResSO = typeDialogs;
			
		if(onFinish != null)
			onFinish();
	}

	public static void RegisterDialogs(DialogDataBase typeDialogs, System.Action onFinish = null)
	{
		DialogDataBaseSO = typeDialogs;

		if (onFinish != null)
			onFinish();
	}

	public static T GetInstance<T>(PathForBundleLoad path)
	{
		// For example, a resourcePath of UI/Panel loads Assets/UI/Panel.prefab from the named
		// bundle.
		var asset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<GameObject>(path.bundleName, string.Format("Assets/{0}.prefab", path.resourcePath));
		var dialog = Object.Instantiate(asset);

		// Asset references on the new instance are loaded before the component is returned.
		AssetReferenceUtils.LoadAssets(dialog);

		return dialog.GetComponent<T>();
	}

	public static T GetInstance<T>(string idDialog, bool isFromRes = false) where T : BaseDialog
	{
		try
		{
			var dialog = default(T);
			if (isFromRes)
			{
				dialog = DialogFromResSO.GetWindow<T>(idDialog);
			}
			else
			{
				dialog = DialogDataBaseSO.GetWindow<T>(idDialog);
			}
			// A null window is thrown here and then caught below, so it ends up as the same
			// exception as the other failures.
			if (dialog == null)
			{
				throw new System.NotImplementedException("Resource not available."+ idDialog);
			}
			else
			{
				return dialog;
			}	
		}
		catch
		{
			throw new System.NotImplementedException("Resource not available."+ idDialog);
		}
	}

	public static T GetInstance<T>()
	{
		try
		{
			var path = _container[typeof(T)];
			return GetInstance<T>(path);
		}
		catch
		{
			throw new System.NotImplementedException("Resource not available.");
		}
	}

	public static void UnRegister<T>()
	{
		if (_container.ContainsKey(typeof(T)))
		{
			_container.Remove(typeof(T));
		}
	}

	/// <summary>
	/// Instance method that clears the static registry shared by all callers.
	/// </summary>
	public void Reset()
	{
		_container.Clear();
	}

}
