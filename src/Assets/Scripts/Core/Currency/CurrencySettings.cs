/*
 * Asset that lists soft currencies in two lists. Lookups by type search availableCurrency, except
 * FindSprite, which searches only additionalCurrency, and FindEffect, which tries
 * availableCurrency first and falls back to additionalCurrency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.Currency
{
    [CreateAssetMenu(menuName = "Settings/Currency Settings")]
    public class CurrencySettings : ScriptableObject
    {
        public List<CurrencySettingsItem> availableCurrency = new List<CurrencySettingsItem>();

        public List<CurrencySettingsItem> additionalCurrency = new List<CurrencySettingsItem>();

        public bool HasItem(SoftCurrencyType type)
        {
            // List.Find returns a default struct when no entry matches, and its sprite is null, so
            // a missing type reports false.
            return availableCurrency.Find(x => x.type == type).sprite != null;
        }

        public CurrencySettingsItem Find(SoftCurrencyType type)
        {
            return availableCurrency.Find(x => x.type == type);
        }

        public Sprite FindSprite(SoftCurrencyType type)
        {
            return additionalCurrency.Find(x => x.type == type).sprite;
        }

        public GameObject FindEffect(SoftCurrencyType type)
        {
            var gameObject = availableCurrency.Find(x => x.type == type).effect;
            if (gameObject == null)
            {
                // Also taken when the type is absent from availableCurrency, because the default
                // entry's effect is null.
                gameObject = additionalCurrency.Find(x => x.type == type).effect;
            }

            return gameObject;
        }

        [Serializable]
        public struct CurrencySettingsItem
        {
            public SoftCurrencyType type;
            public Sprite sprite;
            public int startValue;
            public GameObject effect;
        }
    }
}
