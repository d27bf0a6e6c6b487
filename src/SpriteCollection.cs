/*
 * Asset holding named groups of sprites, which can be fetched by exact name or by a clamped index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteCollection : ScriptableObject
{
    public List<SpriteGroup> list;

    public SpriteGroup GetSpriteGroup(string name)
    {
        foreach (SpriteGroup group in list)
        {
            if (name.Equals(group.name))
                return group;
        }

        return null;
    }

    public SpriteGroup GetSpriteGroup(int index)
    {
        // Out-of-range indices snap to the nearest end. For example, 7 with three groups returns
        // the third group, and -2 returns the first.
        index = Mathf.Clamp(index, 0, list.Count - 1);
        return list[index];
    }

    [System.Serializable]
    public class SpriteGroup
    {
        public string name;
        public Sprite[] sprites;
    }

}
