/*
 * Base for reminder items: subclasses supply the due check, the persistence and the click action,
 * while the shared helper decides from the current level whether a reminder is due.
 */
using Assets.Scripts.Core;
using UnityEngine;

public abstract class ReminderEventItem: SpecialEventItem
{
    #region Editor

    [SerializeField] protected int _minLevel;
    [SerializeField] private int _maxAttempts;
    [SerializeField] private int _levelsBetween;

    #endregion

    public abstract bool CheckForReminder();
    public abstract void UpdateReminder();
    public abstract void OnIconClick();

    protected bool CheckForReminder(ref int attempts, ref int lastLevel)
    {
        var level = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
        if (level == lastLevel)
            return false;

        // Fires exactly at the minimum level, or above it once the gap has passed; e.g. min 5, gap
        // 3, last 7 fires from level 10.
        if (level == _minLevel || (level > _minLevel && level >= lastLevel + _levelsBetween))
        {
            // A zero maximum means attempts are uncapped.
            if (_maxAttempts != 0 && _maxAttempts <= attempts)
                return false;
            lastLevel = level;
            attempts++;
            return true;
        }
        return false;
    }
}
