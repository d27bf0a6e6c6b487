/*
 * Context-menu tool that adds a UI Image to the object of each SpriteRenderer under this one,
 * inactive ones included, and copies over the sprite and color.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRendererToUIImage : MonoBehaviour 
{
	[SerializeField] private bool deleteRenderer;

	[ContextMenu("SpriteRenderersToUIImages")]
	private void SpriteRenderersToUIImages()
	{
		var sprites = GetComponentsInChildren<SpriteRenderer>(true);
		foreach(var sr in sprites)
		{
			var image = sr.gameObject.AddComponent<Image>();
			image.sprite  = sr.sprite;
			image.color = sr.color;
			// DestroyImmediate is used outside play mode because Destroy is not allowed in edit
			// mode.
			if (deleteRenderer){ if (Application.isPlaying) { Destroy(sr); } else { DestroyImmediate(sr); } }
		}
	}
}
