/*
 * Looks up sprites by name in a serialized array. The name dictionary is built on the first lookup
 * and reused after that.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocationSpriteMapper : ScriptableObject
{
	[SerializeField]
	private Texture2D[] _atlases;

	public Sprite[] _sprites;

	private Dictionary<string, Sprite> _dict;

	public LocationSpriteMapper()
	{
	}

	private bool CompareArrayElements(Sprite[] array1, Sprite[] array2)
	{
		if (array1.Length != array2.Length)
		{
			return false;
		}
		for (int i = 0; i < array1.Length; i++)
		{
			if (array1[i].GetInstanceID() != array2[i].GetInstanceID())
			{
				return false;
			}
		}
		return true;
	}

	public Sprite GetSpriteByName(string name)
	{
		if (this._dict == null)
		{
			// ToDictionary throws on duplicate sprite names, and changes to _sprites made after
			// this point are not seen.
			this._dict = this._sprites.ToDictionary((Sprite x) => x.name);
		}
		Sprite result;
		// An unknown name leaves result null, so null is returned.
		this._dict.TryGetValue(name, out result);
		return result;
	}
}
