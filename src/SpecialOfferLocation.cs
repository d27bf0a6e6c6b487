/// <summary>
/// Bit flags for where a special offer may show; Shop | Bank is 6.
/// </summary>
[System.Flags]
public enum SpecialOfferLocation
{
    Game = 1,
    Shop = 2,
    Bank = 4
}
