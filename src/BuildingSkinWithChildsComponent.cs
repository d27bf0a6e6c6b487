/*
 * Skin component that forwards SetSkin to its child skin items, keeps itself active while they
 * change, and applies the requested active state in OnComplete.
 */
using UnityEngine;

public class BuildingSkinWithChildsComponent : BuildingSkinComponent
{
	public bool onlyActivate;

	[Tooltip("Components type of BuildingSkinChildItem (BuildingSkinHideChildItem etc.)")]
	public BuildingSkinComponent[] buildingSkinChildItems;

	private bool _value;

	public override void ForceSetSkin(bool value)
	{
		_value = value;
		base.ForceSetSkin(value);
	}

	public override void SetSkin(bool value)
	{
		// With onlyActivate set, a false value is dropped entirely, so SetSkin can turn the skin
		// on but never off.
		if (onlyActivate && !value)
		{
			return;
		}

		_value = value;
		base.gameObject.SetActive(value: true);

		for (int i = 0, n = buildingSkinChildItems.Length; i < n; i++)
		{
			buildingSkinChildItems[i].SetSkin(value);
		}
	}

	public override void OnComplete()
	{
		// Applies the last stored value, so the object stays active between SetSkin(false) and
		// completion.
		base.gameObject.SetActive(_value);
	}
}
