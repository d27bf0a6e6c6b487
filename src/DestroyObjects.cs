using UnityEngine;

/// <summary>
/// Editor cleanup tools that delete objects or components found by sprite name.
/// </summary>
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
            if (delSprites[i] != null)
            {
                for (int j = 0; j < sourseSprite.Length; j++)
                {
                    // Null sprites throw here. The null check on delSprites[i] comes after the
                    // sprite is read, so it does not guard it.
                    if ((delSprites[i].sprite.name == sourseSprite[j].name) && (delSprites[i] != null))
                    {
                        DestroyImmediate(delSprites[i].gameObject);
                        // The list is re-read after each delete, so the indices shift, and the
                        // next entry can be skipped or a removed child read.
                        delSprites = GetComponentsInChildren<SpriteRenderer>(true);
                        print(string.Empty+ i +string.Empty);
                    }

                }
            }
         
        }

    }

    [ContextMenu("DestroyComponent")]
    void DestroyComponent()
    {
        SpriteRenderer[] sprAll = GetComponentsInChildren<SpriteRenderer>(true);
        int c = 0;
        for (int i = 0; i < sprAll.Length; i++)
        {
            // Only renderers using "lowflowers_1" lose their interact, collider and animation
            // components.
            if (sprAll[i].sprite.name == "lowflowers_1")
            {
                BuildingInteract poly = sprAll[i].gameObject.GetComponent<BuildingInteract>();

                // DestroyImmediate on a missing component is given null; which components exist is
                // assumed per object.
                DestroyImmediate(poly);

                BoxCollider meshFilter = sprAll[i].gameObject.GetComponent<BoxCollider>();
                DestroyImmediate(meshFilter);

                TemplateBuildingAnimation buAn = sprAll[i].gameObject.GetComponent<TemplateBuildingAnimation>();
                DestroyImmediate(buAn);


                c++;
            }
        }
        print(c);
    }
    [ContextMenu("DestroyComponentZStep")]
    void DestroyComponentZStep()
    {
        // GetComponentsInChildren requires a Component type, and GameObject is not one.
        GameObject[] sprAll = GetComponentsInChildren<GameObject>(true);
        int c = 0;
        for (int i = 0; i < sprAll.Length; i++)
        {
            ZStep zs = sprAll[i].GetComponent<ZStep>();

            if (zs != null)
            {

                DestroyImmediate( zs);
                c++;

                print(c);
            }
        }
        
    }

}
