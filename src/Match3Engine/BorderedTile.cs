using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A tile that draws a border on each side where its neighbourhood differs. Env is indexed by
    /// the direction flags of Utils.DirMap: true where the neighbour is not of the same kind.
    /// </summary>
    public abstract class BorderedTile : MonoBehaviour
    {
        public bool[] Env = new bool[256];
        public SpriteRenderer[] borders;
        public Dictionary<Utils.TileBorder, Sprite[]> borderSprites = new Dictionary<Utils.TileBorder, Sprite[]>();

        public abstract void UpdateState(bool isFieldBorder = false);
    }
}
