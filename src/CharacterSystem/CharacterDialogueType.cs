/*
 * How a character's dialogue is shown: default, or always on screen.
 */
namespace CharacterSystem
{
    public enum CharacterDialogueType
    {
        Default,
        AlwaysOnScreen
    }
}
