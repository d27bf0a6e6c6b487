/*
 * Currency type and amount, with the icon looked up in currency settings.
 */
using UnityEngine;

[System.Serializable]
public class Price
{
    public SoftCurrencyType currencyType;
    public int value;

    public Sprite GetIcon()
    {
        return ResourceManager.GetCurrencySettings().Find(currencyType).sprite;
    }
}
