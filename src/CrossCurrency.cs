/// <summary>
/// Cross currency kinds; Coins is stored apart from the others.
/// </summary>
public enum CrossCurrency
{
    Unknown,
    Coins,
    Frendies,
    Christmas
}
