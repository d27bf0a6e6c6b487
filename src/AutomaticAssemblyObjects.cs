/*
 * Editor context-menu helpers for sprites in this object's hierarchy. Fill replaces a renderer's
 * sprite with the mapper sprite whose name matches. It matches on _prefix plus the text of the
 * current sprite name before the first space. SetSortingOrder resets the order of active renderers
 * to 0. SwapSprite swaps in any sprite from swapSprites with the same name, inactive renderers
 * included.
 */
using UnityEngine;

public class AutomaticAssemblyObjects : MonoBehaviour
{
    public LocationSpriteMapper spMapper;

    Sprite[] _spritesFromMapper;

    private SpriteRenderer[] spRenderer;

    private bool get;
    [SerializeField] string _prefix;

    public float zStep = .01f;
    [SerializeField] Sprite[] swapSprites;

    [ContextMenu("Fill")]
    void GetSourceArray()
    {
        // Without the includeInactive flag, renderers on inactive objects are left out of Fill.
        spRenderer = GetComponentsInChildren<SpriteRenderer>();
        _spritesFromMapper = spMapper._sprites;

        float z = 0;
        for (int i = 0; i < spRenderer.Length; i++)
        {
            // Example: with _prefix "loc_" and a sprite named "tree 3", the name looked up is
            // "loc_tree".
            string objectNameFromLoc = _prefix + spRenderer[i].sprite.name.Split(' ')[0];

            for (int j = 0; j < _spritesFromMapper.Length; j++)
            {
                int firstLength = spRenderer[i].sprite.name.Length;
                int secondLength = _spritesFromMapper[j].name.Length;

                // The equality test decides the match. The length clamp only keeps the Substring
                // below in range.
                if (objectNameFromLoc == _spritesFromMapper[j].name)
                {
                    print("sp" + spRenderer[i].sprite.name.Substring(0, Mathf.Min(firstLength, secondLength)));
                    print(string.Empty + _spritesFromMapper[j].name);
                    // Every mapper sprite whose name equals the built name is applied in turn, so
                    // the last matching one in _sprites stays on the renderer.
                    spRenderer[i].sprite = _spritesFromMapper[j];
                    // Sorting order is set to 0 on each replaced sprite, leaving draw order to the
                    // z offset below.
                    spRenderer[i].sortingOrder = 0;
                    spRenderer[i].transform.localPosition =
                        new Vector3(spRenderer[i].transform.localPosition.x, spRenderer[i].transform.localPosition.y,
                            spRenderer[i].transform.localPosition.z + z);

                }
            }

            get = false;
        }
    }

    [ContextMenu("SetSortingOrder")]
    void SetSortingOrder()
    {
        SpriteRenderer[] spRen = GetComponentsInChildren<SpriteRenderer>();
        foreach (var spr in spRen)
        {
            spr.sortingOrder = 0;
        }
    }

    [ContextMenu("SwapSprite")]
    void SwapSprite()
    {
        SpriteRenderer[] spRen = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spRen.Length; i++)
        {
            for (int j = 0; j < swapSprites.Length; j++)
            {
                // Logs renderers without a sprite and skips them.
                if (spRen[i].sprite == null)
                {
                    Debug.LogError(spRen[i].gameObject.name);
                    continue;
                }

                // Swapping is by name only, so a sprite is replaced by whichever entry in
                // swapSprites shares its name. With duplicate names, the last one wins.
                if (spRen[i].sprite.name == swapSprites[j].name)
                {
                    spRen[i].sprite = swapSprites[j];
                    print("Swap Name Sprite " + spRen[i].gameObject.name);
                }
            }
        }
    }


}
