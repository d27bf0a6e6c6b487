/*
 * Base for quest unlocker nodes that supply info text and a sprite.
 */
namespace Assets.Scripts.Cutscene
{
    public abstract class EventUnlockerNodeBase : Node
    {
        public abstract string GetInfoText();
        public abstract UnityEngine.Sprite GetSprite();
    }
}
