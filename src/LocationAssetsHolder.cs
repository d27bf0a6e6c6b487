/*
 * Scene component listing location parts, each a bundle name with sprite paths and the renderers
 * that show them; Awake and OnDestroy keep the static Instance pointing at the live component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocationAssetsHolder : MonoBehaviour
{
    [Serializable]
    public struct LocationPart
    {
        public string bundleName;

        public List<LocationSprites> sprites;
    }

    [Serializable]
    public struct LocationSprites
    {
        public string spritePath;

        public List<SpriteRenderer> spriteRenderers;
    }

    public static LocationAssetsHolder Instance;

	[SerializeField]
	private bool _spritesLoaded;

    public List<LocationPart> locationParts = new List<LocationPart>();

	public bool IsSpritesLoaded => _spritesLoaded;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public LocationPart GetPart(string bundleName)
    {
        // List.Find returns the default struct, with null name and sprites, when no part matches.
        return locationParts.Find((LocationPart x) => x.bundleName == bundleName);
    }
}
