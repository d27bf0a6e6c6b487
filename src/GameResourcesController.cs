/*
 * Tracks the player's boosters: buying them with coins, adding and spending them in saved data,
 * the in-level selection list, lock rules, and one-off free hammer and swap grants. A successful
 * purchase adds the boosters to storage and to a running per-type tally that stays until
 * ClearBoughtBoosters. AddFreeHammer and AddFreeSwap set flags that UseBooster clears on use; a
 * level change while a flag is still set removes the matching FUE flag again. Storage changes
 * notify active windows with one reused event args object.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class GameResourcesController : IGameUnit
{
    /// <summary>
    /// True from AddFreeHammer until a Broom is used or the level changes.
    /// </summary>
    private bool _freeHammerSelected;

    private bool _freeSwapSelected;

    // selected currently
    private List<BoosterType> _selectedBoosters = new List<BoosterType>();

    // bough during level
    private Dictionary<BoosterType, int> _boughtBoosters = new Dictionary<BoosterType, int>();

    /// <summary>
    /// One instance is reused for every BoostersUpdated notification instead of allocating per
    /// call.
    /// </summary>
    private UIEventsArgs _cachedEventsArgs = new UIEventsArgs() { eventType = UIEventType.BoostersUpdated };

    public GameResourcesController()
    {
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        SkipFreeHammer();
        SkipFreeSwap();
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public IDictionary<BoosterType, int> GetBoughtBoosters()
    {
        return _boughtBoosters;
    }

    public void ClearBoughtBoosters()
    {
        _boughtBoosters.Clear();
    }

    public bool TryBuyBoosters(BoosterType boosterType, int amount, bool fromMatch3 = false)
    {
        int cost = ResourceManager.GetGameSettings().GetBoosterPrice(boosterType);
        // Example: price 100 and amount 3 cost 300; boosters, tally and analytics change only if
        // that whole sum is spent.
        int totalCost = cost * amount;

        bool result = MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(totalCost, false);

        if (result)
        {
            AddBooster(boosterType, amount);

            // The tally adds across purchases, so two buys of 2 Swaps record 4.
            if (!_boughtBoosters.ContainsKey(boosterType))
            {
                _boughtBoosters.Add(boosterType, 0);
            }

            _boughtBoosters[boosterType] += amount;

            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackBuyPowerUp(boosterType, totalCost, amount, fromMatch3);
            }
        }

        return result;
    }

    public void AddBooster(BoosterType type, int amount)
    {
        MonoSingleton<StorageController>.Instance.SavesData.AddBooster(type, amount);
        UIMainController.Instance.NotifyActiveWindows(_cachedEventsArgs);
    }
    public bool UseBooster(BoosterType type)
    {
        var result = MonoSingleton<StorageController>.Instance.SavesData.UseBooster(type);

        if (result)
        {
            switch (type)
            {
                // Spending a Broom or Swap clears its free flag, so the next level change keeps
                // the free-grant FUE flag set.
                case BoosterType.Broom:
                    _freeHammerSelected = false;
                    break;
                case BoosterType.Swap:
                    _freeSwapSelected = false;
                    break;
            }

            // Storage is saved only when a booster was actually spent.
            MonoSingleton<StorageController>.Instance.SaveAll(true);
            UIMainController.Instance.NotifyActiveWindows(_cachedEventsArgs);
        }

        return result;
    }
    
    public int GetBoosterCount(BoosterType type)
    {
        return MonoSingleton<StorageController>.Instance.SavesData.GetBoosterCount(type);
    }

    public void ClearSelectedBoosters()
    {
        _selectedBoosters.Clear();
    }

    public void SelectBooster(BoosterType type)
    {
        // Selecting a Broom or Swap while the HUD exists updates its selected-booster panel with
        // false; the type is still added to the list at most once.
        if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController") != null)
        {
            if (type == BoosterType.Broom || type == BoosterType.Swap)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UpdateSelectedBoosterPanel(false);
            }
        }

        if (!_selectedBoosters.Contains(type))
        {
            _selectedBoosters.Add(type);
        }
    }

    public void DeselectBooster(BoosterType type)
    {
        // With the HUD present and cancelling allowed, only the panel is updated and the type
        // remains in the selected list; otherwise the type is removed.
        if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")!=null

            &&
            !ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")
                .cancelDisabled)
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UpdateSelectedBoosterPanel(true);
        }
        else
        {
            _selectedBoosters.Remove(type);
        }
    }

    public bool IsBoosterSelected(BoosterType type)
    {
        return _selectedBoosters.Contains(type);
    }

    public bool IsBoosterLocked(BoosterType type)
    {
        // IcecreamBox and Deprecated stay locked while their unlock FUE is scheduled; after that,
        // and for every other type, the default match-3 level must reach the booster's minimum
        // level.
        if (type == BoosterType.IcecreamBox || type == BoosterType.Deprecated)
        {
            if (MonoSingleton<GameController>.Instance.FUE.IsFUEScheduled(MonoSingleton<GameController>.Instance.FUE
                .GetUnlockBoosterFUEKey(type)))
            {
                return true;
            }
        }

        return MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level() <
                ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(type);
    }

    public bool IsAnyBoosterExists()
    {
        return MonoSingleton<StorageController>.Instance.SavesData.IsAnyBoosterExists();
    }

    public void AddFreeHammer()
    {
        var progress = MonoSingleton<StorageController>.Instance.Progress;
        var count = GetBoosterCount(BoosterType.Broom);
        // A Broom is granted when the player has none or when the FUE check passes against
        // FreeHammerReceived; either way the free hammer counts as selected afterwards.
        if (count == 0 || FueUtils.CheckFUEFlags(progress.FUE, ProgressData.FUEFlags.None, ProgressData.FUEFlags.FreeHammerReceived))
        {
            AddBooster(BoosterType.Broom, 1);
            progress.AddFUEFlags(ProgressData.FUEFlags.FreeHammerReceived);
        }
        _freeHammerSelected = true;
    }
    public void AddFreeSwap()
    {
        var progress = MonoSingleton<StorageController>.Instance.Progress;
        var count = GetBoosterCount(BoosterType.Swap);
        if (count == 0 || FueUtils.CheckFUEFlags(progress.FUE, ProgressData.FUEFlags.None, ProgressData.FUEFlags.FreeSwapReceived))
        {
            AddBooster(BoosterType.Swap, 1);
            progress.AddFUEFlags(ProgressData.FUEFlags.FreeSwapReceived);
        }
        _freeSwapSelected = true;
    }

    private void SkipFreeHammer()
    {
        // A free hammer left unused when the level changes has its FreeHammerReceived flag
        // removed; the booster itself stays in storage.
        if (_freeHammerSelected)
        {
            var progress = MonoSingleton<StorageController>.Instance.Progress;
            progress.RemoveFUEFlags(ProgressData.FUEFlags.FreeHammerReceived);
            _freeHammerSelected = false;
        }
    }
    private void SkipFreeSwap()
    {
        if (_freeSwapSelected)
        {
            var progress = MonoSingleton<StorageController>.Instance.Progress;
            progress.RemoveFUEFlags(ProgressData.FUEFlags.FreeSwapReceived);
            _freeSwapSelected = false;
        }
    }
}
