/*
 * Location asset that takes a prefab from its bundle, keeps it, and instantiates one copy under
 * itself on request; disabling the component destroys that copy.
 */
using DG.Tweening;
using UnityEngine;

public class LocationAsset : BaseLocationAsset
{
	public string assetName;

    public int locationIndex;

	private Object _obj;

	private bool _haveWorkerInstance;
	
	public void InstantiateObj()
	{
		if (!_haveWorkerInstance && _obj != null)
		{
			Instantiate(_obj, base.transform, false);
			_haveWorkerInstance = true;
		}
    }
	
	private void OnDisable()
	{
		ClearObject();
	}

	public override bool NeedLoad()
	{
		return base.transform.childCount == 0 && CheckLocationIndex();
	}

    private bool CheckLocationIndex()
    {
        // A zero or negative index means the asset loads in every location; otherwise only when it
        // equals the current chapter's location index.
        if (locationIndex <= 0)
        {
            return true;
        }
        int num = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.GetCurrentChapter().LocationIndex;
        return num == locationIndex;
    }

    public override void PutObject(Object obj)
	{
		// A null object only logs an error, and any earlier object is kept.
		if (obj == null)
		{
			UnityEngine.Debug.LogError(("Asset not found " + assetName), base.gameObject);
		}
		else
		{
			_obj = obj;
		}
	}

	public override string GetFullPath()
	{
		return "Assets/Prefabs/CharacterBundles/LocationCharacters/" + assetName + ".prefab";
	}

	public override LoadAssetType GetLoadAssetType()
	{
		return LoadAssetType.GameObject;
	}

	public override void ClearObject()
	{
		if (base.transform.childCount > 0)
		{
			Transform child = base.transform.GetChild(0);
			Object.Destroy(child.gameObject);
			_haveWorkerInstance = false;
		}
	}
}
