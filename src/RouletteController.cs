/*
 * Holds the roulettes built from resource settings, keyed by Id, and rebuilds them on every game
 * reset. Spin counts live in the saved roulette data, not in the controller: free spins are added
 * there, and each spin is consumed there before a sector is chosen. Spin picks a sector (the cheat
 * first, then the default pick), grants its rewards, sends analytics when an analytics instance
 * exists, and pushes the total free-spin count to open UI windows.
 */
using GameUtils;
using System.Collections.Generic;

public class RouletteController : IGameUnit
{
    /// <summary>
    /// Filled only by Init, so it is empty until OnGameReset has run.
    /// </summary>
    private Dictionary<string, Roulette> _roulettes = new Dictionary<string, Roulette>();

    private RouletteCheat _cheat = new RouletteCheat();

    /// <summary>
    /// One cached instance is reused for every RouletteUpdated notification.
    /// </summary>
    private UIEventsArgs _cachedEventArgs = new UIEventsArgs
    {
        eventType = UIEventType.RouletteUpdated
    };

    public RouletteController()
    {
    }

    private void Init()
    {
        var settings = ResourceManager.GetRouletteSettings();
        var list = settings.list;
        // Cleared before refilling so a reset does not keep stale roulettes. Add throws if the
        // settings contain two roulettes with the same Id.
        _roulettes.Clear();
        foreach (var rs in list)
        {
            var r = new Roulette(rs);
            _roulettes.Add(r.Id, r);
        }

        // With no UI controller instance, both notifications are skipped. When it exists,
        // RouletteUpdated goes first, then the total of available spins.
        if (UIMainController.HasInstance())
        {
            UIMainController.Instance.NotifyActiveWindows(_cachedEventArgs);
            UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
            {
                eventType = UIEventType.AvailableRoulettesUpdated,
                NewValue = GetAvailableSpins(),
            });
        }
    }

    public Roulette GetRouletteById(string id)
    {
        // The indexer throws KeyNotFoundException for an unknown id. ShowRouletteWindow(string)
        // checks ContainsKey instead.
        return _roulettes[id];
    }

    public IEnumerable<Roulette> GetRoulettes()
    {
        return _roulettes.Values;
    }

    public bool GetGiftSpin(Roulette roulette)
    {
        // A free spin is stored only when the gift is available. The return value tells the caller
        // whether one was added.
        var avl = IsGiftAvailable(roulette);
        if (avl)
        {
            AddFreeSpin(roulette.Id);
        }

        return avl;
    }

    public bool IsGiftAvailable(Roulette roulette)
    {
        // A gift needs no pending free spin and a used-spin count below GiftSpins. For example,
        // with GiftSpins 3, 2 spins used and no free spin, the result is true. With 3 used, it is
        // false.
        return !IsFreeSpin(roulette) &&
               MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.SpinsUsed(roulette.Id) <
               roulette.GiftSpins;
    }

    public void AddFreeSpin(string rouletteId, RewardSourceType sourceType = RewardSourceType.Default)
    {
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.AddFreeSpin(rouletteId, sourceType);
        NotifyIconUpdated();
    }

    public bool IsFreeSpin(Roulette roulette)
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.IsFreeSpin(roulette.Id);
    }

    public int GetFreeSpinsCount(Roulette roulette)
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.GetFreeSpinsCount(roulette.Id);
    }

    public bool Spin(Roulette roulette, out RouletteSector sector)
    {
        sector = null;
        // UseSpin consumes a stored spin and reports how the spin was acquired. When it returns
        // false, nothing below runs and sector stays null.
        var res = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.UseSpin(roulette.Id, out var sourceType);

        if (res)
        {
            if (_cheat.IsEnabled())
            {
                sector = roulette.Spin(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData, _cheat);
            }

            //if cheat did not find a sector - will use it default
            if (sector == null)
            {
                sector = roulette.Spin(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);
            }

            // A null sector means no rewards, analytics or icon update. The spin was already
            // consumed, and true is still returned.
            if (sector != null)
            {
                sector.GetRewardList().ReceiveAllRewards(roulette.Id);
                if (MonoSingleton<AnalyticsController>.HasInstance)
                {
                    var cp = new ChestParams();
                    cp.roulette = roulette;
                    cp.sourceType = sourceType;
                    var prod = roulette.GetIAPProduct();
                    // Gross revenue is counted only for purchased spins on a roulette with a
                    // product. A Purchase spin with PriceUSD 4.99 reports 4.99, and any other
                    // source reports 0.
                    cp.gross = sourceType == RewardSourceType.Purchase && prod != null ? prod.PriceUSD : 0f;
                    cp.sector = sector;
                    // Read after UseSpin, so it reflects the saved state after this spin was
                    // taken.
                    cp.spinsUsed =
                        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Roulette.SpinsUsed(roulette.Id);
                    MonoSingleton<AnalyticsController>.Instance.OnPlayRoulette(cp);

                    // For a roulette with Id "daily", place becomes "roulette_daily". Purchased
                    // spins get placeType "iap".
                    var place = string.Format("roulette_{0}", roulette.Id);
                    var placeType = sourceType == RewardSourceType.Purchase ? "iap" : "location";
                    MonoSingleton<AnalyticsController>.Instance.TrackReward(sector.GetRewardList(), place, placeType);
                }

                NotifyIconUpdated();
            }
        }

        return res;
    }

    public void SetCheatCode(string cheatCode)
    {
        _cheat.SetCheatCode(cheatCode);
    }

    public bool IsRouletteEnabled()
    {
        var settings = ResourceManager.GetRouletteSettings();
        // Enabled once the default match-3 level reaches minMatch3Level. With a minimum of 10,
        // level 10 enables it and level 9 does not.
        return settings.minMatch3Level <=
               MonoSingleton<GameController>.Instance.Match3ManagerGetter
                   .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level();
    }

    public void ShowRouletteWindow()
    {
        foreach (var r in _roulettes.Values)
        {
            if (IsFreeSpin(r))
            {
                break;
            }
        }
    }

    public int GetAvailableSpins()
    {
        // Sums free spins over every roulette, so the result is 0 before Init or when there are no
        // roulettes.
        int spins = 0;
        foreach (var r in _roulettes.Values)
        {
            spins += GetFreeSpinsCount(r);
        }

        return spins;
    }

    public void ShowRouletteWindow(string rouletteId)
    {
        if (!_roulettes.ContainsKey(rouletteId))
        {
            return;
        }

        var r = _roulettes[rouletteId];
        // The roulette is passed as the dialog argument, and the dialog is queued behind any open
        // ones.
        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("RouletteRewardDialog", null, r);
    }

    public void NotifyIconUpdated()
    {
        // Sends the same event Init sends, so icons show the current total after each spin change.
        if (UIMainController.HasInstance())
            UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
            {
                eventType = UIEventType.AvailableRoulettesUpdated,
                NewValue = GetAvailableSpins()
            });
    }

    public void OnGameReset()
    {
        // Rebuilds the roulettes from settings on each reset.
        Init();
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
