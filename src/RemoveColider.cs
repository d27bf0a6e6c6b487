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
            // A renderer without a sprite makes this throw, as does an unset reference.
            if (sprites[i].sprite.name == referenceSprite.sprite.name)
            {
                BuildingInteract buildinInteract = sprites[i].gameObject.GetComponent<BuildingInteract>();
                DestroyImmediate(buildinInteract);
                BoxCollider boxCollider = sprites[i].gameObject.GetComponent<BoxCollider>();
                print("Name "+ sprites[i].gameObject.name);
                DestroyImmediate(boxCollider);
            }
        }
    }
}
