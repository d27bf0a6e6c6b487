/*
 * Turns a type string into a DailyChallengeType through a lookup table keyed by lowercase names.
 * Any text that is not in the table yields Unknown.
 */
using System;
using System.Collections.Generic;

public enum DailyChallengeType {
    Unknown,
    Normal,
    Holiday
}

public static class DailyChallengeExtensions {
    private static Dictionary<string, DailyChallengeType> _currencyTypes = new Dictionary<string, DailyChallengeType>
    {
        {"unknown", DailyChallengeType.Unknown },
        {"normal", DailyChallengeType.Normal },
        {"holiday", DailyChallengeType.Holiday },
    };

    public static DailyChallengeType GetCurrencyType(string typeString)
    {
        DailyChallengeType ctype;
        // Lowercasing first makes the match case-insensitive, so "Holiday" maps to Holiday. A null
        // string throws on ToLower before the lookup.
        if (!_currencyTypes.TryGetValue(typeString.ToLower(), out ctype))
        {
            ctype = DailyChallengeType.Unknown;
        }
        return ctype;
    }
}
