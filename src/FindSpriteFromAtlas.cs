using UnityEngine;

public class FindSpriteFromAtlas : MonoBehaviour
{
    public Sprite[] sprites;
    private SpriteRenderer[] spriteFromLoc;

   [ContextMenu("FindSprites")]
   void FindSprites()
    {
        spriteFromLoc = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spriteFromLoc.Length; i++)
        {
            for (int j = 0; j < sprites.Length; j++)
            {
                // Skips renderers without a sprite. It prints every object whose sprite name
                // matches the list.
                if (spriteFromLoc[i].sprite != null && sprites[j].name == spriteFromLoc[i].sprite.name)
                {
                    GameObject pa = spriteFromLoc[i].gameObject;
                    print(pa);
                }
            }
        }

    }
}
