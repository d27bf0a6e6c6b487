/*
 * Game unit that owns every event item listed in the SpecialEventSettings bundle asset and
 * initializes them at construction. On ProgressLoaded it restores saved state and schedules a
 * server request for when location assets load. On SaveProgress it writes the state back. A server
 * reply marks matching events as loaded, ends expired ones and notifies the game and active UI
 * windows. Update later polls the server again a set delay after the application release time.
 * Each game event is passed on to the items that are currently available.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;

public class SpecialEventsController : IGameUnit, IUpdateableUnit
{
    private SpecialEventSettings _settings;

    private List<EventItem> _events;
    private bool _progressLoaded;
    private float _lastUpdateTime;

    public SpecialEventsController()
    {
        // Settings come from the "settings" bundle, so the bundle must be loaded before this unit
        // is constructed.
        _settings = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<SpecialEventSettings>("settings", "SpecialEventSettings", true);

        _events = new List<EventItem>();

        for (int i = 0; i < _settings.items.Count; i++)
        {
            EventItem item = _settings.items[i];
            item.Init();
            _events.Add(item);
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
        switch (args.eventType)
        {
            case GameEventType.ProgressLoaded:
                // Saved flags and end times are applied before the server request, so events can
                // be available while the reply is pending.
                LoadEvents();
                LoadSettingsFromServer();
                break;
            case GameEventType.SaveProgress:
                SaveEvents();
                break;
        }

        // Items receive the event after the controller's own handling, so on ProgressLoaded they
        // already hold restored data.
        for (int i = 0; i < _events.Count; i++)
        {
            EventItem item = _events[i];
            if (item.IsAvailable())
            {
                item.OnGameEvent(args);
            }
        }
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void Update()
    {
        // There is no polling before the first server reply has set _progressLoaded, or when the
        // delay is 0 or less.
        if (!_progressLoaded || _settings.updateEventsDelay <= 0)
        {
            return;
        }

        float releaseTime = MonoSingleton<GameController>.Instance.LastApplicationReleaseTime;
        // Example: with release time 100 and delay 30, a request goes out once Time.time exceeds
        // 130. Setting _lastUpdateTime to that time blocks repeats until a later release time
        // arrives.
        if (_lastUpdateTime < releaseTime && Time.time > releaseTime + _settings.updateEventsDelay)
        {
            _lastUpdateTime = Time.time;
            GameServer.Instance.SpecialEvents.GetSpecialEvents(OnGotSpecialEvents);
        }
    }

    /// <summary>
    /// These argument objects are reused for every notification.
    /// </summary>
    private GameEventArgs _specialEventsArgs = new GameEventArgs { eventType = GameEventType.SpecialEventsUpdated };
    private UIEventsArgs _uiSpecialEventsArgs = new UIEventsArgs { eventType = UIEventType.SpecialEventsUpdated };

    public IEnumerable<T> GetParts<T>() where T : EventPart
    {
        for (int i = 0; i < _events.Count; i++)
        {
            EventItem ev = _events[i];
            // Only the first part of type T from each event is yielded, and lazily as the caller
            // iterates.
            T part = ev.GetPart<T>();
            if (part != null)
            {
                yield return part;
            }
        }
    }

    public List<T> GetParts<T>(System.Predicate<T> selector) where T : EventPart
    {
        List<T> result = new List<T>();

        for (int i = 0; i < _events.Count; i++)
        {
            EventItem ev = _events[i];
            var list = ev.GetParts(selector);
            result.AddRange(list);
        }

        return result;
    }

    public void UpdateEvents()
    {
        for (int i = 0; i < _events.Count; i++)
        {
            EventItem item = _events[i];
            // The notifications below are raised even when no event ended.
            if (item.IsEventEnd())
            {
                item.EndEvent();
            }
        }

        MonoSingleton<GameController>.Instance.RaiseEvent(_specialEventsArgs);

        UIMainController.Instance.NotifyActiveWindows(_uiSpecialEventsArgs);
    }

    public WindowEventPart TryShowSpecialEventWindow(UISpecialEventParams parameters)
    {
        for (int i = 0; i < _events.Count; i++)
        {
            var eventItem = _events[i];
            var part = eventItem.GetPart<WindowEventPart>();
            // The first event whose window part accepts the parameters wins; null means none
            // matched.
            if (part != null && part.TestWindow(parameters))
            {
                return part;
            }
        }
        return null;
    }

    public SpecialEventItem GetSpecialItemById(string id)
    {
        // The id must not be null because Equals is called on it. A match that is not a
        // SpecialEventItem yields null.
        return _events.FirstOrDefault(x => id.Equals(x.id)) as SpecialEventItem;
    }

    private void LoadEvents()
    {
        SpecialEventsBlock specialEventsBlock = MonoSingleton<StorageController>.Instance.SavesData.SpecialEvents;
        // Null entries are fixed before any item reads the block.
        specialEventsBlock.FixNullElements();
        for (int i = 0; i < _events.Count; i++)
        {
            EventItem item = _events[i];
            item.ApplyData(specialEventsBlock);
            // For an expired event, EndEvent runs and its save entry is removed. Applying again
            // then reads the entry GetOrCreateById supplies in place of the removed one.
            if (item.IsEventEnd())
            {
                item.EndEvent();
                specialEventsBlock.RemoveById(item.id);
                item.ApplyData(specialEventsBlock);
            }
        }
    }

    private void SaveEvents()
    {
        SpecialEventsBlock specialEventsBlock = MonoSingleton<StorageController>.Instance.SavesData.SpecialEvents;
        for (int i = 0; i < _events.Count; i++)
        {
            EventItem item = _events[i];
            item.UpdateData(specialEventsBlock);
        }
    }

    private void LoadSettingsFromServer()
    {
        // The handler removes itself after running, so each subscription triggers one server
        // request.
        MonoSingleton<GameController>.Instance.OnLocationAssetsLoad += LoadSettingsFromServerByEvent;
    }

    private void LoadSettingsFromServerByEvent()
    {
        GameServer.Instance.SpecialEvents.GetSpecialEvents(OnGotSpecialEvents);
        MonoSingleton<GameController>.Instance.OnLocationAssetsLoad -= LoadSettingsFromServerByEvent;
    }

    private void OnGotSpecialEvents(SpecialEventDTO[] array)
    {
        // The flag is set even for a null reply, which enables polling; a null reply leaves every
        // item unchanged.
        _progressLoaded = true;
        if (array == null) return;

        foreach (var ev in _events)
        {
            // All flags are cleared first, so events missing from the reply become unavailable.
            ev.ServerSettingsLoaded = false;
        }

        for (int i = 0; i < array.Length; i++)
        {
            SpecialEventDTO serverSettings = array[i];
            // Matching is by id, and server entries with unknown ids are ignored.
            EventItem foundEvent = _events.FirstOrDefault(x => serverSettings.id.Equals(x.id));
            if (foundEvent != null)
            {
                foundEvent.LoadServerSettings(serverSettings);
            }
        }

        UpdateEvents();
    }
}
