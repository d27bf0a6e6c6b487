/*
 * Holds analytics event settings as a Unity asset and answers lookups on them. Single events are
 * found by type and value through a dictionary that is built from the serialized array on the
 * first lookup. Range events are checked against a previous and a current value, and a test pass
 * sends every entry that has an iOS token to the Adjust SDK.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdjustAnalyticsSettings: ScriptableObject
{
    public enum EventType
    {
        BecomeDepositor = 1,                        //FTD
        DayXRetention = 2,
        CompleteTutorial = 3,
        SessionsOnInstallDay = 4,
        ActiveDepositorUpToLevelX = 5,
        ReachLevelX = 6,
        RewardedVideoX = 7,
        MilestoneSecondsOnRD = 8,
        InvitedXFriends = 9,
        BecomeDepositorX = 10,
        DailyEventAchieved = 11,
        AllFriendsInvited = 12,
    }

    public enum RangeEventType
    {
        DepositFromXToY = 1,
    }

    /// <summary>
    /// The type sits in the bits above 16, so ReachLevelX (6) with value 10 gives key 6 * 65536 +
    /// 10 = 393226. Keys stay distinct only while values lie in 0 to 65535.
    /// </summary>
    private const int SHIFT_VALUE = 16;

    [SerializeField]
    private EventSettings[] _events;
    [SerializeField]
    private RangeEventSettings[] _rangeEvents;

	private Dictionary<int, EventSettings> _dict;

    public EventSettings GetEventSettings(EventType type, int value = 0)
    {
        if (_dict == null)
        {
            CreateDictionary();
        }

        var key = (((int)type) << SHIFT_VALUE) + value;
        // Returns null when no entry matches. The value defaults to 0 for events that carry no
        // number.
        return _dict.ContainsKey(key) ? _dict[key] : null;
    }

    /// <summary>
    /// Bounds are inclusive and matches come in dictionary order. Because this is an iterator,
    /// nothing runs, not even the dictionary build, until enumeration starts.
    /// </summary>
    public IEnumerable<EventSettings> GetEventSettingsRange(EventType type, int from, int to)
    {
        if (_dict == null)
        {
            CreateDictionary();
        }

        foreach (var eventSettings in _dict.Values)
        {
            if (eventSettings.type == type && eventSettings.eventValue >= from && eventSettings.eventValue <= to)
            {
                yield return eventSettings;
            }
        }
    }

    /// <summary>
    /// Reports a range only on entry. With min 10 and max 50, going from 5 to 20 returns it, while
    /// going from 15 to 20 returns null. The first range that holds currentValue ends the search
    /// either way.
    /// </summary>
    public RangeEventSettings CheckForNewRangeEventSettings(RangeEventType type, float prevValue, float currentValue)
    {
        foreach (var data in _rangeEvents)
        {
            if (data.type == type && currentValue >= data.minValue && currentValue <= data.maxValue)
            {
                return (prevValue >= data.minValue && prevValue <= data.maxValue) ? null : data;
            }
        }
        return null;
    }

    /// <summary>
    /// Sends every entry with an iOS token to Adjust, whatever the platform, and logs each token.
    /// </summary>
    public void TestAll()
    {
        for (int i = 0; i < _events.Length; i++)
        {
            var ios = _events[i].iosToken;
            if (!string.IsNullOrEmpty(ios))
            {
                var adjustEvent = new com.adjust.sdk.AdjustEvent(ios);
                com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                Debug.Log("Track " + ios);
            }
        }
    }

    private void CreateDictionary()
    {
        _dict = new Dictionary<int, EventSettings>();
        for (int i = 0; i < _events.Length; i++)
        {
            // Two entries with the same type and value make Add throw.
            _dict.Add((((int)_events[i].type) << SHIFT_VALUE) + _events[i].eventValue, _events[i]);
        }
    }

    [System.Serializable]
    public class EventSettings
    {
        public EventType type;
        public int eventValue;
        public string iosToken;
        public string androidToken;

        public string fbEventName;
        public string fbContentId;
        public string afEventName;
    }

    [System.Serializable]
    public class RangeEventSettings
    {
        public RangeEventType type;
        public int minValue;
        public int maxValue;
        public string fbEventName;
        public string afEventName;
    }
}
