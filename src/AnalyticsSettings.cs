/*
 * Holds analytics configuration in a ScriptableObject asset edited in the Inspector. It covers
 * per-platform service toggles and keys, the A/B analytics URL and group prefix, a memory warning
 * cooldown, a table mapping Match3 types to ids, and three tutorial step sequences. Getters return
 * the serialized fields directly. The current-platform lookup takes its id from GetPlatformId and
 * returns the first PlatformSettings entry with that id.
 */
using System;
using System.Linq;
using Match3Engine;
using UnityEngine;

public class AnalyticsSettings : ScriptableObject
{
    /// <summary>
    /// One entry per platform in _platformSettings, found by an exact, case-sensitive compare of
    /// platformId.
    /// </summary>
    [Serializable]
    public class PlatformSettings
    {
        public string platformId;

        public bool enabledMohicanAnalytics;

        public int mohicanGameId;

        public bool enabledDevToDevAnalytics;

        public string devToDevKey;

        public string devToDevSecret;

        public bool enableDevToDevLogs;

        public bool enabledAdjustAnalytics;

        public string adjustAppToken;

        public bool enabledNewBackOfficeAnalytics;

        public string newBackOfficeAppId;

        public string newBackOfficeTestAppId;

        public bool enableNewBackOfficeLogs;
        
        public bool enabledSessionTracker;
        
        public bool guruTraffEnabled;
    }
    
    [Serializable]
    public struct Match3TypeId
    {
        public Match3Type match3Type;
        public string match3Key;
        public int typeId;
    }
    
    [SerializeField]
    private PlatformSettings[] _platformSettings;

    [SerializeField]
    private AdjustAnalyticsSettings _adjust;

    [SerializeField]
    private string _abAnalyticsURL;

    [SerializeField]
    private string _abTestingPrefix;

    [SerializeField]
    private int _memoryWarningCooldown;

    [SerializeField]
    public int makeUserActiveLevelId;

    [SerializeField]
    private Match3TypeId[] _match3TypeIdDictionary;
    
    [SerializeField]
    private TutorialStepsSequence _match3Sequence;
    
    [SerializeField]
    private TutorialStepsSequence _questsSequence;
    
    [SerializeField]
    private TutorialStepsSequence _devToDevSequence;
    
    public AdjustAnalyticsSettings GetAdjustSettings()
    {
        return _adjust;
    }

    public string GetABAnalyticsURL()
    {
        return _abAnalyticsURL;
    }

    public string GetABTestingPrefix()
    {
        return _abTestingPrefix;
    }

    public PlatformSettings GetPlatformSettingsForCurrentPlatform()
    {
        return GetPlatformSettings(GetPlatformId());
    }
    
    public PlatformSettings GetPlatformSettings(string platformId)
    {
        // Returns null when no entry matches; a null platformId throws, because Equals is called
        // on it.
        return _platformSettings.FirstOrDefault(x => platformId.Equals(x.platformId));
    }

    public int GetMemoryWarningCooldown()
    {
        return _memoryWarningCooldown;
    }
    
    /// <summary>
    /// Scans the table in array order and returns the first row whose type matches and whose key
    /// agrees. A given key must equal the row's key, while a null or empty key matches only rows
    /// whose key is also null or empty. Example: a query for (T, null) skips a row (T, "a") and
    /// takes a later row (T, ""). With no match, value stays 0 and the result is false.
    /// </summary>
    public bool TryGetTypeId(Match3Type match3Type, string match3Key, out int value)
    {
        value = 0;
        for (var i = 0; i < _match3TypeIdDictionary.Length; i++)
        {
            var ob = _match3TypeIdDictionary[i];
            if (match3Type != ob.match3Type)
            {
                continue;
            }

            if (!string.IsNullOrEmpty(match3Key) && !match3Key.Equals(ob.match3Key))
            {
                continue;
            }

            if (string.IsNullOrEmpty(match3Key) && !string.IsNullOrEmpty(ob.match3Key))
            {
                continue;
            }

            value = ob.typeId;
            return true;
        }

        return false;
    }

    public TutorialStepsSequence GetMatch3Sequence()
    {
        return _match3Sequence;
    }
    
    public TutorialStepsSequence GetQuestsSequence()
    {
        return _questsSequence;
    }
    
    public TutorialStepsSequence GetDevToDevSequence()
    {
        return _devToDevSequence;
    }

    /// <summary>
    /// A fixed value, so the current-platform lookup always uses the entry whose id is "android".
    /// </summary>
    private string GetPlatformId()
    {
        return "android";
    }
}
