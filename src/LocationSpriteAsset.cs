/*
 * Location asset that loads a sprite from spritePath and applies it to the SpriteRenderer on the
 * same object. FillFieldsBySpriteRenderer copies a renderer's sorting layer, order, flips and
 * material into the asset. PutObject assigns the loaded sprite and writes those fields back, and
 * ClearObject removes the sprite again.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class LocationSpriteAsset : BaseLocationAsset
{
	public string spritePath;

	public string sortingLayerName;

	public int sortingOrder;

	public bool flipX;

	public bool flipY;

	public Material material;

	public LocationSpriteAsset()
	{
	}

	public void FillFieldsBySpriteRenderer(SpriteRenderer sr)
	{
		this.sortingLayerName = sr.sortingLayerName;
		this.sortingOrder = sr.sortingOrder;
		this.flipX = sr.flipX;
		this.flipY = sr.flipY;
		this.material = sr.sharedMaterial;
	}

	public void FillSpriteRendererFields(SpriteRenderer sr)
	{
		sr.sortingLayerName = this.sortingLayerName;
		sr.sortingOrder = this.sortingOrder;
		sr.flipX = this.flipX;
		sr.flipY = this.flipY;
		// A null stored material leaves the renderer's current material in place.
		if (this.material != null)
		{
			sr.sharedMaterial = this.material;
		}
	}

	public override bool NeedLoad()
	{
		// Always asks the loader to load this asset.
		return true;
	}

	public override void PutObject(UnityEngine.Object obj)
	{
		Sprite sprite = obj as Sprite;
		// A loaded object that isn't a Sprite is logged with the path, and the renderer is left
		// unchanged.
		if (sprite == null)
		{
			Debug.LogError("sprite not found at path: " + this.spritePath, base.gameObject);
			return;
		}
		SpriteRenderer component = base.gameObject.GetComponent<SpriteRenderer>();
		component.sprite = sprite;
		this.FillSpriteRendererFields(component);
	}

	public override string GetFullPath()
	{
		return this.spritePath;
	}

	public override BaseLocationAsset.LoadAssetType GetLoadAssetType()
	{
		return BaseLocationAsset.LoadAssetType.Sprite;
	}

	public override void ClearObject()
	{
		SpriteRenderer component = base.gameObject.GetComponent<SpriteRenderer>();
		if (component != null)
		{
			component.sprite = null;
		}
	}
}
