/// <summary>Match-3 boosters; saves store them by name or by number.</summary>
public enum BoosterType
{
    Deprecated,
    Broom,
    Swap,
    MixAndDouble,
    TripleAndDouble,
    DoubleIcecream,
    IcecreamBox,
    Bomb,
    Warhead,
    Dynamite,
    ColorBomb
}
