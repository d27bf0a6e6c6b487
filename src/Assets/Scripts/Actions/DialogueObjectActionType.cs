/*
 * Actions on a dialogue object: play an animation, show, or hide.
 */
namespace Assets.Scripts.Actions
{
    public enum DialogueObjectActionType
    {
        Play,
        Show,
        Hide
    }
}
