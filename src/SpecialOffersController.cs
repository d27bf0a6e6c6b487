/*
 * Requests special offers from the server when constructed and on every Reset, then parses the
 * response into offers keyed by Id, segments and a snapshot of timed offers. The payment system is
 * initialised after each response. Offers are chosen by location flags: only offers of the highest
 * priority on that location are kept, and one is picked at random. Chosen offers open as popups
 * through the garden-scene event queue or inside the bank popup, and each display is recorded in
 * IAP history. A pause longer than the configured sleep time triggers a full Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Server;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpecialOffersController
{
    /// <summary>
    /// One cached OffersExpired event is reused for every broadcast.
    /// </summary>
    private readonly UIEventsArgs _cachedUIEventAtgs = new UIEventsArgs
    {
        eventType = UIEventType.OffersExpired
    };

    /// <summary>
    /// Used only to sort the array returned by GetStoreSpecialOffersByLocation.
    /// </summary>
    private readonly IComparer<SpecialOffer> _comparer = new SpecialOffersComparer();

    /// <summary>
    /// Null until a response has been parsed. Most queries treat null as "not received" and return
    /// null, false or nothing.
    /// </summary>
    private Dictionary<string, SpecialOffer> _specialOffers;
    /// <summary>
    /// Offers added to the bank by the last InitBankOffers call, replaced on each call.
    /// UpdateBankOffers refreshes these.
    /// </summary>
    private List<SpecialOffer> _bankOffers;
    /// <summary>
    /// True while an offer window reports itself open. It blocks
    /// TryShowRandomSpecialOfferOnLocation.
    /// </summary>
    private bool _isOfferShownOnDefaultLocation;
    /// <summary>
    /// Taken right after parsing. UpdateTimedOffers checks only these offers for expiry.
    /// </summary>
    private SpecialOffer[] _timedOffersArray;
    private Dictionary<string, OfferSegment> _segments;

    /// <summary>
    /// Whole seconds of realtimeSinceStartup at the last pause, compared on resume.
    /// </summary>
    private int _pauseTime;

    public SpecialOffersController()
    {
        // The request is asynchronous, and the results arrive in OnGotSpecialOffers.
        MonoSingleton<Assets.Scripts.Server.Server>.Instance.GetSpecialOffers(OnGotSpecialOffers);
    }

    public void Reset()
    {
        // The dictionary is emptied but not nulled, so IsOffersReceived stays true with no offers
        // until the new response replaces it.
        _specialOffers?.Clear();

        _isOfferShownOnDefaultLocation = false;
        _segments?.Clear();

        MonoSingleton<Assets.Scripts.Server.Server>.Instance.GetSpecialOffers(OnGotSpecialOffers);
        MonoSingleton<IapController>.Instance.InitializePaymentSystem();
    }

    public void InitBankOffers(SpecialOfferLocation location)
    {
        if (_specialOffers == null)
            return;

        // Offers available on the location, highest priority first. OrderByDescending is stable,
        // so equal priorities keep dictionary order.
        var offers = _specialOffers.Values
                .Where(x => x.IsAvailableOnLocation(location))
                .OrderByDescending(x => x.Priority)
            ;

        _bankOffers = new List<SpecialOffer>();
        foreach (var so in offers)
        {
            var soAsset = GetSpecialOfferSO(so);
            // Unity's object bool conversion skips offers whose asset is missing or destroyed, so
            // they are neither added to the bank nor listed.
            if (soAsset)
            {
                soAsset.AddToBank(so);
                _bankOffers.Add(so);
            }
        }
    }

    public bool IsOffersReceived()
    {
        return _specialOffers != null;
    }

    public OfferSegment GetSegmentById(string id)
    {
        // Returns null for an unknown id instead of throwing.
        return _segments.ContainsKey(id) ? _segments[id] : null;
    }

    public void UpdateSpecialOfferNotificationOnDefaultLocation()
    {
        var isSpecOfferNotificationShown = ShowSpecialOfferNotificationOnLocation();
        // When no notification was shown, the sale notification is hidden if the game UI window
        // exists.
        if (!isSpecOfferNotificationShown)
        {
            var gui = UIMainController.Instance.GetWindow<UIGameWindow>(UIWindowsNames.GameUI);
            if (gui != null)
            {
                gui.notificationsPanel.saleNotificationContainer.HideNotification();
            }
        }
    }

    private bool ShowSpecialOfferNotificationOnLocation()
    {
        if (_specialOffers == null)
            return false;

        // Notifications are shown only in the garden scene.
        if (SceneNames.GardenScene.Equals(SceneManager.GetActiveScene().name) == false)
            return false;

        var gui = UIMainController.Instance.GetWindow<UIGameWindow>(UIWindowsNames.GameUI);
        // Hidden first and shown again only for a qualifying offer, so at most one sale
        // notification remains.
        gui.notificationsPanel.saleNotificationContainer.HideNotification();

        var bank = UIMainController.Instance.GetWindow<UIBankPopup>(UIWindowsNames.BankPopup);

        var res = false;
        // Location flags are combined, so offers for the bank's current location or for Shop both
        // qualify. Only timed offers among the top priority are considered.
        var location = bank.Location() | SpecialOfferLocation.Shop;
        var so = GetOfferWithHighestPriority(location, s => s.IsTimedOffer());
        if (so != null)
        {
            var specialOfferSo = GetSpecialOfferSO(so);
            // The offer needs an asset with a non-empty saleNotificationName. Otherwise the
            // notification stays hidden and false is returned.
            if (specialOfferSo != null && !string.IsNullOrEmpty(specialOfferSo.saleNotificationName))
            {
                specialOfferSo.ShowNotificationItem(so);
                res = true;
            }
        }

        return res;
    }

    public void ShowRandomSpecialOffer(SpecialOfferLocation location, SourceParameters sourceParams)
    {
        if (_specialOffers == null)
            return;

        var so = GetOfferWithHighestPriority(location);
        if (so != null)
        {
            ShowSpecialOffer(so, sourceParams);
        }
    }

    public bool ShowSpecialOffer(SpecialOffer offer, bool inQueque = false)
    {
        var offerSO = GetSpecialOfferSO(offer);
        if (offerSO)
        {
            var window = offerSO.GetSpecialOfferPopup(offer);
            // Queued with Lower priority when inQueque is set, otherwise Highest. The view is
            // recorded when the popup actually opens, not when it is queued.
            MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(
                new ShowPopupGameEvent<UIBaseSpecialOfferPopup>(
                    window.nameId,
                    x =>
                    {
                        x.OpenWindow(offer, offerSO);
                        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.AddOfferView(offer);
                    },
                    inQueque ? GameEventsPriority.Lower : GameEventsPriority.Highest
                )
            );
            return true;
        }

        // False means the offer has no asset and nothing was queued.
        return false;
    }

    public void ShowSpecialOffer(SpecialOffer offer, SourceParameters sourceParams, bool immediately = true)
    {
        // Writes into the caller's sourceParams object before anything is shown.
        sourceParams.itemId = offer.GetAnalyticsId();

        if (immediately)
        {
            // The immediate path does nothing when no bank window exists. The deferred path queues
            // the bank popup at Normal priority, keyed by offer.Id.
            var bank = UIMainController.Instance.GetWindow<UIBankPopup>(UIWindowsNames.BankPopup);
            if (bank != null)
            {
                OpenBankWindow(offer, sourceParams, bank);
            }
        }
        else
        {
            MonoSingleton<GameController>.Instance
                .GardenSceneGameEventsQueue
                .Enqueue(new ShowPopupGameEvent<UIBankPopup>(
                        UIWindowsNames.BankPopup,
                        w => { OpenBankWindow(offer, sourceParams, w); },
                        GameEventsPriority.Normal,
                        offer.Id
                    )
                );
        }
    }

    private static void OpenBankWindow(SpecialOffer offer, SourceParameters sourceParams, UIBankPopup w)
    {
        // Hides the HUD, focuses the offer, sets the source, then records the view in IAP history.
        w.HideHUDAndShowOnClose();
        w.OpenWindowFocusedOnOffer(offer);
        w.SetSource(sourceParams);
        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.AddOfferView(offer);
    }

    public StoreSpecialOffer GetStoreSpecialOfferByLocation(SpecialOfferLocation location)
    {
        if (_specialOffers == null)
            return null;

        // The pick is random among the top-priority offers on the location. It becomes null when
        // the picked offer is not a StoreSpecialOffer.
        return GetOfferWithHighestPriority(location) as StoreSpecialOffer;
    }

    public SpecialOffer[] GetStoreSpecialOffersByLocation(SpecialOfferLocation location)
    {
        if (_specialOffers == null)
            return null;

        // The cast with as yields null for any matching offer that is not a StoreSpecialOffer, and
        // the comparer sorts the array as it is.
        var res = _specialOffers.Values.Where(x => x.IsAvailableOnLocation(location)).Select(x => x as StoreSpecialOffer)
            .ToArray();

        Array.Sort(res, _comparer);

        return res;
    }

    public StoreSpecialOffer GetBankSpecialOffer(string originalProductKey)
    {
        if (_specialOffers == null)
            return null;

        // Finds the first store offer that replaces originalProductKey and is also available on
        // the Bank location.
        return _specialOffers.Values.FirstOrDefault(x => IsSpecialOfferForBankPopup(x, originalProductKey)) as
            StoreSpecialOffer;
    }

    public IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts()
    {
        // This is an iterator, so the null check and the loop run only when the caller enumerates.
        if (_specialOffers == null)
            yield break;

        foreach (var so in _specialOffers.Values)
        foreach (var offersProduct in so.GetSpecialOffersProducts())
        {
            yield return offersProduct;
        }
    }

    public SpecialOfferSO GetSpecialOfferSO(SpecialOffer offer)
    {
        return offer.GetAsset();
    }

    public void ReportSpecialOfferWindowStateChange(bool isOpen)
    {
        // Closing the window re-evaluates the sale notification right away.
        _isOfferShownOnDefaultLocation = isOpen;
        if (isOpen == false)
        {
            UpdateSpecialOfferNotificationOnDefaultLocation();
        }
    }

    public void UpdateTimedOffers()
    {
        if (_timedOffersArray == null)
            return;

        var isNeedToRefreshUI = false;
        for (var i = 0; i < _timedOffersArray.Length; i++)
        {
            // Every expired offer is handled, but open windows get a single broadcast per pass.
            if (_timedOffersArray[i].CheckExpiredNow())
            {
                isNeedToRefreshUI = true;
                OnTimedOfferExpired(_timedOffersArray[i]);
            }
        }

        if (isNeedToRefreshUI)
        {
            UIMainController.Instance.NotifyActiveWindows(_cachedUIEventAtgs);
        }
    }

    public void OnPause(bool pauseStatus)
    {
        // Cast to whole seconds, so the pause length is measured in seconds.
        var time = (int) Time.realtimeSinceStartup;
        var sleepTime = MonoSingleton<IapController>.Instance.Settings.sleepTimeForUpdate;

        if (pauseStatus)
        {
            _pauseTime = time;
        }
        else if (time - _pauseTime > sleepTime && sleepTime > -1)
        {
            Reset();
        }
    }

    private void AddOffersByJson(string jsonString)
    {
        // Both dictionaries are replaced, not merged, and assigned before parsing. A throw midway,
        // such as a duplicate Id in Add, leaves them partly filled, and the exception is caught in
        // OnGotSpecialOffers.
        _specialOffers = new Dictionary<string, SpecialOffer>();
        _segments = new Dictionary<string, OfferSegment>();

        var jsonNode = JSONNode.Parse(jsonString)["data"] as JSONClass;
        var seg = jsonNode["segments"];
        for (var i = 0; i < seg.Count; i++)
        {
            var os = OfferSegment.CreateSegmentByJSON(seg[i]);
            _segments.Add(os.Id, os);
        }

        var list = jsonNode["list"];
        for (var i = 0; i < list.Count; i++)
        {
            var so = SpecialOffer.CreateSpecialOfferByJSON(list[i]);
            // Entries the factory returns as null are skipped.
            if (so != null)
                _specialOffers.Add(so.Id, so);
        }

        // The timed snapshot is rebuilt only here, after a full parse.
        CreateTimedOffersList();

        GenerateScript();
    }

    private void GenerateScript()
    {
        var script = new StringBuilder();
    }

    private void OnGotSpecialOffers(bool success, string resp)
    {
        if (success)
        {
            // The raw response is logged only in debug mode.
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(resp);
            }

            try
            {
                AddOffersByJson(resp);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        // Runs whether the request failed, succeeded or the parse threw.
        MonoSingleton<IapController>.Instance.InitializePaymentSystem();
    }

    private bool IsSpecialOfferForBankPopup(SpecialOffer specialOffer, string originalProductKey)
    {
        if (specialOffer is StoreSpecialOffer storeOffer)
        {
            // A match needs both the replaced product key and Bank availability.
            return originalProductKey.Equals(storeOffer.PreviousProductKey) &&
                   storeOffer.IsAvailableOnLocation(SpecialOfferLocation.Bank);
        }

        return false;
    }

    private bool TryShowRandomSpecialOfferOnLocation()
    {
        if (_specialOffers == null)
            return false;

        // Nothing is shown in match-3 mode or while an offer window is open. Only unviewed timed
        // offers qualify, and they are queued at Lower priority.
        if (MonoSingleton<GameController>.Instance.isMatch3Mode)
            return false;

        if (_isOfferShownOnDefaultLocation)
            return false;

        var bank = UIMainController.Instance.GetWindow<UIBankPopup>(UIWindowsNames.BankPopup);
        var location = bank.Location() | SpecialOfferLocation.Game;
        var so = GetOfferWithHighestPriority(location,
            x => MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.IsOfferViewed(x) == false &&
                 x.IsTimedOffer());

        return so != null && ShowSpecialOffer(so, true);
    }

    private SpecialOffer GetOfferWithHighestPriority(SpecialOfferLocation location, Func<SpecialOffer, bool> predicate = null)
    {
        // The predicate filters only the top-priority set. With offer A at priority 5 (not timed)
        // and offer B at priority 3 (timed), an IsTimedOffer predicate keeps {A}, filters it to
        // empty and returns null, and B is never considered.
        var alloffers = GetOffersWithHighestPriority(location);
        if (alloffers.Length == 0)
        {
            return null;
        }
        if(predicate != null)
            alloffers = alloffers.Where(predicate).ToArray();

        // The int overload of Random.Range excludes its maximum, so every index from 0 to Length-1
        // is equally likely.
        return alloffers.Length > 0 ? alloffers[UnityEngine.Random.Range(0, alloffers.Length)] : null;
    }

    private SpecialOffer[] GetOffersWithHighestPriority(SpecialOfferLocation location)
    {
        // Reads _specialOffers without a null check. Every caller checks it first.
        var offers = _specialOffers.Values.Where(x => x.IsAvailableOnLocation(location)).ToArray();

        if (offers.Length > 0)
        {
            var maxPriority = offers.Max(x => x.Priority);
            offers = offers.Where(x => x.Priority == maxPriority).ToArray();
        }

        return offers;
    }

    private void CreateTimedOffersList()
    {
        if (_specialOffers == null)
            return;

        _timedOffersArray = _specialOffers.Values.Where(x => x.IsTimedOffer()).ToArray();
    }

    private void OnTimedOfferExpired(SpecialOffer so)
    {
        // Each expired offer re-evaluates the garden sale notification.
        UpdateSpecialOfferNotificationOnDefaultLocation();
        Debug.Log("OFFER EXPIRED " + so.Id);
    }

    public void UpdateBankOffers()
    {
        if (_bankOffers == null)
        {
            return;
        }

        for (int i = 0; i < _bankOffers.Count; ++i)
        {
            var soAsset = GetSpecialOfferSO(_bankOffers[i]);
            if (soAsset)
            {
                soAsset.GetSpecialOfferPopup(_bankOffers[i]).UpdateElements();
            }
        }
        // After each bank offer popup's elements are refreshed, the bank popup is re-initialised.
        UIMainController.Instance.GetWindow<UIBankPopup>(UIWindowsNames.BankPopup).OpenInit();
    }
}
