/*
 * Picks the Resources subfolder from which content and mechanics are loaded.
 */
namespace Match3Engine
{
    public enum Match3Type
    {
        Default,
        Infinity,
        FUE,
        Event
    }
}
