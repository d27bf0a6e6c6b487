/*
 * Which of a dialogue object's two sprites is meant: default or talking.
 */
namespace Assets.Scripts.Actions
{
    public enum DialogueGameObjectSpriteType
    {
        Default,
        Talking
    }
}
