/*
 * Editor context-menu checks that compare the sprites used in this hierarchy with the sprites
 * listed in the LocationSpriteMapper assets. Each check prints what it finds to the console.
 * CheckNames pools all mapper sprite names and reports scene sprites missing from that pool.
 * CheckNullSR lists renderers with no sprite, and FindSprite lists objects using the sprite named
 * in spriteName.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckMatchNames : MonoBehaviour
{
    [SerializeField] LocationSpriteMapper[] spritesMapper;

    List<string> mapperList;
    SpriteRenderer[] spritesFromLocation;
    private string[] mapperString;

    public string spriteName;

   
    [ContextMenu("CheckNames")]
    void CheckNames()
    {
        spritesFromLocation = GetComponentsInChildren<SpriteRenderer>(true);
 

        // The total is counted first so all mapper names fit in one array. The fill loop below
        // walks the mappers in the same order.
        int length = 0;
        for (int i = 0; i < spritesMapper.Length; i++)
        {
            length += spritesMapper[i]._sprites.Length;
        }
        mapperString = new string[length];
        int c = 0;
        for (int i = 0; i < spritesMapper.Length; i++)
        {
            for (int j = 0; j < spritesMapper[i]._sprites.Length; j++)
            {
                mapperString[c] = spritesMapper[i]._sprites[j].name;
                c++;
            }
        }

        // Wrapped in a List for Contains. Each lookup scans the whole list, so cost grows with the
        // number of scene sprites times mapper sprites.
        mapperList = new List<string>(mapperString);

        for (int i = 0; i < spritesFromLocation.Length; i++)
        {

            if (spritesFromLocation[i].sprite != null)
            {
                // Renderers with no sprite are skipped. A name printed here exists in the scene
                // but in none of the mappers.
                if (!mapperList.Contains(spritesFromLocation[i].sprite.name))
                {
                    print(" нет на сцене" + spritesFromLocation[i].sprite.name);
                }
            }

        }
    }
    
    [ContextMenu("CheckNullSR")]
    void CheckNullSR()
    {
        SpriteRenderer[] sr = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sr.Length; i++)
        {
            if (sr[i].sprite == null)
            {
                print(sr[i].gameObject.name);
            }
        }
    }

   

    [ContextMenu("FindSprite")]
    void FindSprite()
    {
        SpriteRenderer[] spAll = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < spAll.Length; i++)
        {
            // The comparison is exact and case-sensitive. It only matches once spriteName has been
            // filled in on the component.
            if (spAll[i].sprite != null && spAll[i].sprite.name == spriteName)
            {
                print(spAll[i].gameObject.name);
            }
        }
    }
    [ContextMenu("CheckNameInLoc")]
    void CheckNameInLoc()
    {
        spritesFromLocation = GetComponentsInChildren<SpriteRenderer>(true);

        // Collects one sprite name per renderer, in the order GetComponentsInChildren returns
        // them.
        string [] array = new string[spritesFromLocation.Length];
        int c = 0;
        for (int i = 0; i < spritesFromLocation.Length; i++)
        {
            array[c] = spritesFromLocation[i].sprite.name;
            c++;
        }

    }
    [ContextMenu("CheckNameInLoc2")]
    void CheckNameInLoc2()
    {

    }

    public UnityEngine.Object _texturePackerAsset;

}
