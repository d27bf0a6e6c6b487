/// <summary>
/// A price paid in the shop, for analytics: the amount and the currency's name.
/// </summary>
public class CurrencyParams
{
    public int amount;
    public string currencyName;
}
