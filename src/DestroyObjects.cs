/*
 * Editor context-menu cleanup actions on this hierarchy. DestroyObject deletes every GameObject
 * whose sprite name appears in sourseSprite. DestroyComponent strips three components from objects
 * showing the sprite "lowflowers_1". DestroyComponentZStep removes every ZStep component. All
 * three use DestroyImmediate, since they run from the editor rather than in play.
 */
using UnityEngine;

public class DestroyObjects : MonoBehaviour
{
    public Sprite[] sourseSprite;
    SpriteRenderer[] delSprites;
    [ContextMenu("DEl")]
    void DestroyObject()
    {
        delSprites = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < delSprites.Length; i++)
        {
            // Guards entries in a re-read array whose objects were destroyed along with a deleted
            // parent.
            if (delSprites[i] != null)
            {
                for (int j = 0; j < sourseSprite.Length; j++)
                {
                    // Renderers without a sprite are skipped before the sprite name is read.
                    if ((delSprites[i] != null) && (delSprites[i].sprite != null) && (delSprites[i].sprite.name == sourseSprite[j].name))
                    {
                        DestroyImmediate(delSprites[i].gameObject);
                        // The list is re-read after each delete, and the same index is checked
                        // again, since the next entry has shifted into it.
                        delSprites = GetComponentsInChildren<SpriteRenderer>(true);
                        print(string.Empty+ i +string.Empty);
                        // Together with break, this leaves the j loop and stays on the same index
                        // i, so the next renderer is checked from the start of sourseSprite.
                        i--;
                        break;
                    }

                }
            }
         
        }

    }

    [ContextMenu("DestroyComponent")]
    void DestroyComponent()
    {
        // The name "lowflowers_1" is fixed in code, so targeting another sprite means changing
        // this method.
        SpriteRenderer[] sprAll = GetComponentsInChildren<SpriteRenderer>(true);
        int c = 0;
        for (int i = 0; i < sprAll.Length; i++)
        {
            if (sprAll[i].sprite != null && sprAll[i].sprite.name == "lowflowers_1")
            {
                // BuildingInteract, BoxCollider and TemplateBuildingAnimation are removed in that
                // order, and one of each per object.
                BuildingInteract poly = sprAll[i].gameObject.GetComponent<BuildingInteract>();

                DestroyImmediate(poly);

                BoxCollider meshFilter = sprAll[i].gameObject.GetComponent<BoxCollider>();
                DestroyImmediate(meshFilter);

                TemplateBuildingAnimation buAn = sprAll[i].gameObject.GetComponent<TemplateBuildingAnimation>();
                DestroyImmediate(buAn);


                c++;
            }
        }
        // Prints how many objects matched the sprite name. The count includes objects lacking some
        // of the three components.
        print(c);
    }
    [ContextMenu("DestroyComponentZStep")]
    void DestroyComponentZStep()
    {
        // GetComponentsInChildren requires a Component type, so each child is reached through its Transform.
        Transform[] sprAll = GetComponentsInChildren<Transform>(true);
        int c = 0;
        for (int i = 0; i < sprAll.Length; i++)
        {
            ZStep zs = sprAll[i].GetComponent<ZStep>();

            if (zs != null)
            {

                DestroyImmediate( zs);
                c++;

                // Prints the running total after each removal, so the last line shows how many
                // ZStep components were removed.
                print(c);
            }
        }
        
    }

}
