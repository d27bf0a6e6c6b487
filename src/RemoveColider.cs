/*
 * Editor context-menu tool that removes BuildingInteract and BoxCollider from every child,
 * inactive ones included, whose sprite name matches the reference sprite's name.
 */
using UnityEngine;

public class RemoveColider : MonoBehaviour
{
    [SerializeField] public SpriteRenderer referenceSprite;
    SpriteRenderer[] sprites;
    [ContextMenu("Remove")]
    void RemoveCol()
    {

        sprites = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sprites.Length; i++)
        {
            // Renderers without a sprite are skipped; an unset reference still throws.
            if (sprites[i].sprite != null && sprites[i].sprite.name == referenceSprite.sprite.name)
            {
                BuildingInteract buildinInteract = sprites[i].gameObject.GetComponent<BuildingInteract>();
                // DestroyImmediate is used because this runs from the context menu in edit mode,
                // where deferred Destroy is not allowed.
                DestroyImmediate(buildinInteract);
                BoxCollider boxCollider = sprites[i].gameObject.GetComponent<BoxCollider>();
                print("Name "+ sprites[i].gameObject.name);
                DestroyImmediate(boxCollider);
            }
        }
    }
}
