/*
 * Serializable pairing of a chip id with a primary and secondary sprite.
 */
using UnityEngine;
namespace Match3Engine
{

    [System.Serializable]
    public class TaskSprite
    {
        public int chipId;
        public Sprite sprite;
        public Sprite secSprite; // for time and moves
    }
}
