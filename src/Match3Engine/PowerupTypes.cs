/*
 * The special effect a chip carries; None for an ordinary chip.
 */
namespace Match3Engine
{
    public enum PowerupTypes
    {
        None,
        Bomb,
        Rocket,
        Rainbow
    }
}
