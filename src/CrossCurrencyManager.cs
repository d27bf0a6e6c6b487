/*
 * Every change goes through Change, which writes the amount to its store. Coins go to
 * Progress.Coins and the other currencies to the GR block. Change then calls Saved, which may save
 * everything and tell the open windows the new amount. Keys are Progress.Stars and take their own
 * path through AddKeys. The Find methods return this same object for each interface. Which
 * currencies are active is kept apart from their amounts.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

/// <summary>
/// The player's currencies: coins and keys (stars) in the progress block, the other cross currencies
/// in the game resources block. A change is saved unless told otherwise, and the windows are told
/// the new amount.
/// </summary>
[CreateAssetMenu(fileName = "CrossCurrencyManager", menuName = "Scriptable Objects/Cross Currency Manager")]
public class CrossCurrencyManager : ScriptableObject, ICrossCurrencyManager, ICoins, IKeys, IFriendly
{
    /// <summary>
    /// Set in the asset. SetActiveCurrency keeps each currency in the list at most once.
    /// </summary>
    [SerializeField]
    private List<CrossCurrency> _activeCurrencies = new List<CrossCurrency>();

    public int GetCurrency(CrossCurrency crossCurrency)
    {
        if (crossCurrency == CrossCurrency.Coins)
        {
            return StorageController.Instance.Progress.Coins;
        }
        return StorageController.Instance.SavesData.GR.GetResourceAmount(crossCurrency);
    }

    public void AddCurrency(CrossCurrency crossCurrency, int value)
    {
        Change(crossCurrency, value, false, true);
    }

    public void TakeCurrency(CrossCurrency crossCurrency, int value)
    {
        Change(crossCurrency, -value, false, true);
    }

    public void SetActiveCurrency(CrossCurrency currencyType, bool status)
    {
        // Removing first means that turning a currency on twice still leaves a single entry.
        _activeCurrencies.Remove(currencyType);
        if (status)
        {
            _activeCurrencies.Add(currencyType);
        }
    }

    public bool IsAvaliable(CrossCurrency currencyType)
    {
        return _activeCurrencies.Contains(currencyType);
    }

    /// <summary>
    /// With a balance of 5, a value of 7 returns false and leaves the balance as it is, while a
    /// value of 5 succeeds and leaves 0.
    /// </summary>
    public bool TrySpentCurrency(CrossCurrency currencyType, int value)
    {
        if (GetCurrency(currencyType) < value)
        {
            return false;
        }
        TakeCurrency(currencyType, value);
        return true;
    }

    public ICoins FindForCoins()
    {
        return this;
    }

    public IKeys FindForKeys()
    {
        return this;
    }

    public IFriendly FindForFriendly()
    {
        return this;
    }

    public bool TrySpendCoins(int amount, bool ignoreSave = false)
    {
        if (GetCurrency(CrossCurrency.Coins) < amount)
        {
            return false;
        }
        Change(CrossCurrency.Coins, -amount, ignoreSave, true);
        return true;
    }

    public void AddCoins(int addValue, bool earned = false, bool ignoreSave = false, bool refreshUI = true)
    {
        Change(CrossCurrency.Coins, addValue, ignoreSave, refreshUI);
    }

    public void AddKeys(int addValue, bool ignoreSave = false, bool refreshUI = true)
    {
        // A negative value lowers the stars, which is how TrySubstractStars spends them.
        StorageController.Instance.Progress.Stars += addValue;
        Saved(UIEventType.StarsUpdated, StorageController.Instance.Progress.Stars, ignoreSave, refreshUI);
    }

    public bool TrySubstractStars(int starsToSubstract)
    {
        if (StorageController.Instance.Progress.Stars < starsToSubstract)
        {
            return false;
        }
        AddKeys(-starsToSubstract);
        return true;
    }

    public bool TrySpendFrendies(int value)
    {
        return TrySpentCurrency(CrossCurrency.Frendies, value);
    }

    public void AddFrendies(int value)
    {
        AddCurrency(CrossCurrency.Frendies, value);
    }

    public void UpdateFriendies()
    {
        // This only sends the current Frendies amount to the windows again. ignoreSave is true, so
        // nothing is saved.
        Saved(UIEventType.FrendiesUpdated, GetCurrency(CrossCurrency.Frendies), true, true);
    }

    private void Change(CrossCurrency currency, int value, bool ignoreSave, bool refreshUI)
    {
        if (currency == CrossCurrency.Coins)
        {
            StorageController.Instance.Progress.Coins += value;
        }
        else
        {
            StorageController.Instance.SavesData.GR.AddResources(currency, value);
        }
        // Coins raise CoinsUpdated and Frendies raise FrendiesUpdated. Any other currency, such as
        // Christmas, raises the general Currency event.
        UIEventType eventType = currency == CrossCurrency.Coins ? UIEventType.CoinsUpdated
            : currency == CrossCurrency.Frendies ? UIEventType.FrendiesUpdated : UIEventType.Currency;
        // The amount sent is read again after the change, so the windows get the new total, not
        // the change itself.
        Saved(eventType, GetCurrency(currency), ignoreSave, refreshUI);
    }

    private static void Saved(UIEventType eventType, int newValue, bool ignoreSave, bool refreshUI)
    {
        if (!ignoreSave)
        {
            // The save runs before the windows are told.
            StorageController.Instance.SaveAll();
        }
        // Without a UI controller the change is still stored and saved, and only the notification
        // is skipped.
        if (refreshUI && UIMainController.HasInstance())
        {
            UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs { eventType = eventType, NewValue = newValue });
        }
    }
}
