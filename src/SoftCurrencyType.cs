/// <summary>
/// The two soft currencies the game counts: coins and keys.
/// </summary>
public enum SoftCurrencyType
{
    Coins,
    Keys
}
