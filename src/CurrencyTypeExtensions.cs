/*
 * Maps an offer type string to a CurrencyType after lowercasing it, so Coins gives GameMoney,
 * while an unknown string such as gems gives RealMoney.
 */
using System.Collections.Generic;

public static class CurrencyTypeExtensions
{
    private static Dictionary<string, CurrencyType> _currencyTypes = new Dictionary<string, CurrencyType>()
    {
        {"$", CurrencyType.RealMoney},
        {"coins", CurrencyType.GameMoney},
        {"group", CurrencyType.Group}
    };

    public static CurrencyType GetCurrencyType(string typeString)
    {
        CurrencyType type;
        // typeString must not be null, because ToLower is called on it.
        if (!_currencyTypes.TryGetValue(typeString.ToLower(), out type))
        {
            type = CurrencyType.RealMoney;
        }

        return type;
    }
}
