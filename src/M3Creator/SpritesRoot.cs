/*
 * Art root that enables an image and gives it the sprite at the given index from the first sprite
 * group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
	public class SpritesRoot : ArtRoot
	{
		[SerializeField] SpriteCollection _spriteCollection;
		
		public void SetSpriteByIndex(int idx)
		{
			Image image = EnableImage();
			if (image == null) return;
			image.sprite = _spriteCollection.list[0].sprites[idx];
		}
	}
}
