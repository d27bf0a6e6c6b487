/// <summary>
/// Four currency kinds, with GameMoney as the default zero value.
/// </summary>
public enum CurrencyType
{
    GameMoney,
    RealMoney,
    Store,
    Group
}
