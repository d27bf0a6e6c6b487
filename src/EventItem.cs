/*
 * Base node for a special event. It holds runtime state that Unity does not serialize: init,
 * started and server-loaded flags, plus start and end times as integers. That state comes from the
 * server DTO and is saved to and restored from SpecialEventsBlock save items. Lifecycle calls run
 * Init lazily. Most hooks and every part lookup are empty here and meant for subclasses.
 * Availability combines the start time, the end time and whether server settings are loaded.
 */
using System;
using Assets.Scripts.Cutscene;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/EventItem")]
public class EventItem : Node
{
    public string id;
    public string popupName;

    /// <summary>
    /// These fields are kept out of serialization, so they hold only runtime state rebuilt by Init,
    /// LoadServerSettings or ApplyData.
    /// </summary>
    [NonSerialized]
    private bool m_Inited;
    [NonSerialized]
    private bool m_Started;
    [NonSerialized]
    private bool m_ServerSettingsLoaded;
    [NonSerialized]
    private int m_StartDate;
    [NonSerialized]
    private int m_EndDate;

    public bool Inited
    {
        get
        {
            return m_Inited;
        }

        protected set
        {
            m_Inited = value;
        }
    }

    public bool ServerSettingsLoaded
    {
        get
        {
            return m_ServerSettingsLoaded;
        }
        set
        {
            m_ServerSettingsLoaded = value;
        }
    }

    public int StartDate
    {
        get
        {
            return m_StartDate;
        }

        private set
        {
            m_StartDate = value;
        }
    }

    public int EndDate
    {
        get
        {
            return m_EndDate;
        }

        protected set
        {
            m_EndDate = value;
        }
    }

    /// <summary>
    /// Init clears ServerSettingsLoaded, so the event is unavailable until server data or saved
    /// state sets that flag again.
    /// </summary>
    public virtual void Init()
    {
        Inited = true;
        ServerSettingsLoaded = false;
    }

    /// <summary>
    /// Both strings are parsed into integers that are compared with DateTimeUtils.GetCurrentTime.
    /// </summary>
    public virtual void LoadServerSettings(SpecialEventDTO serverSettings)
    {
        m_StartDate = DateTimeUtils.ParceDateString(serverSettings.start);
        m_EndDate = DateTimeUtils.ParceDateString(serverSettings.end);

        ServerSettingsLoaded = true;
    }

    /// <summary>
    /// Raised from UpdateEvent through EventHelper.SafeCall.
    /// </summary>
    public event Action OnUpdateEvent;
    protected void OnUpdateEventCall()
    {
        EventHelper.SafeCall(OnUpdateEvent);
    }

    public virtual bool IsStarted()
    {
        return !m_Started;
    }

    public virtual void ShowNotificationItem()
    {
    }

    public virtual void ShowPopup()
    {
    }

    /// <summary>
    /// Lifecycle calls initialize on demand, so callers need not call Init first.
    /// </summary>
    public virtual void StartEvent()
    {
        if (!Inited) Init();

        m_Started = true;
    }

    public virtual void UpdateEvent()
    {
        if (!Inited) Init();

        OnUpdateEventCall();
    }

    public virtual void EndEvent()
    {
        if (!Inited) Init();
    }

    public virtual void ResetEvent()
    {
        // Clearing Inited makes the next lifecycle call run Init again.
        Inited = false;
    }

    public virtual void OnGameEvent(GameEventArgs args)
    {
    }

    public virtual bool IsAvailable()
    {
        // A start time of 0 or less means no start limit. Example: with start 1000 and current
        // time 900, the event is unavailable.
        if (m_StartDate > 0 && DateTimeUtils.GetCurrentTime() < m_StartDate) return false;
        return !IsEventEnd() && ServerSettingsLoaded;
    }

    public virtual bool IsTimedEvent()
    {
        // An end time of 0 or less marks an untimed event that never ends.
        return EndDate > 0;
    }

    public int GetSecondsLeft()
    {
        // The result goes negative once the end time has passed.
        return EndDate - DateTimeUtils.GetCurrentTime();
    }

    public bool IsEventEnd()
    {
        // Example: with EndDate 5000, current time 5000 gives 0 and the event has not ended; 5001
        // gives -1 and it has.
        return IsTimedEvent() && GetSecondsLeft() < 0;
    }

    public virtual void NotificationTimerEnd()
    {
    }

    public void UpdateData(SpecialEventsBlock specialEventsBlock)
    {
        // An ended event has its save entry removed instead of updated.
        if (IsEventEnd())
        {
            specialEventsBlock.RemoveById(id);
            return;
        }

        var eventItem = specialEventsBlock.GetOrCreateById(id);
        UpdateData(eventItem);
    }

    public void ApplyData(SpecialEventsBlock specialEventsBlock)
    {
        SpecialEventSaveItem eventItem = specialEventsBlock.GetOrCreateById(id);
        ApplyData(eventItem);
    }
    
    public virtual void UpdateData(SpecialEventSaveItem eventItem)
    {
        // Saving stores whether server settings were loaded and the end time, so availability can
        // be restored before the server answers.
        eventItem.SetPartFlags(PartsFlags.ServerSettingsHasBeenLoadedOnce, ServerSettingsLoaded);
        eventItem.EndTime = EndDate;
    }

    public virtual void ApplyData(SpecialEventSaveItem eventItem)
    {
        // Restoring overwrites the flag and the end time from the save; the start time is not
        // persisted.
        ServerSettingsLoaded = eventItem.CheckPartFlags(PartsFlags.ServerSettingsHasBeenLoadedOnce);
        EndDate = eventItem.EndTime;
    }

    /// <summary>
    /// The base type has no parts, so lookups return false, default or null.
    /// </summary>
    public virtual bool HasPart<T>() where T : EventPart
    {
        return false;
    }

    public virtual T GetPart<T>() where T : EventPart
    {
        return default(T);
    }

    public virtual T GetPart<T>(System.Predicate<T> predicate) where T : EventPart
    {
        return default(T);
    }

    public virtual List<T> GetParts<T>() where T : EventPart
    {
        return null;
    }

    public virtual List<T> GetParts<T>(System.Predicate<T> selector) where T : EventPart
    {
        return null;
    }
}
