/*
 * Describes one UI notification by a key, an optional parent key and an optional availability
 * predicate, with a viewed flag kept only in this object.
 */
using System;

public class Notifier {
    public string Key { get; private set; }
    public int Value { get; private set; }
    public string ParentKey { get; private set; }
    public Predicate<SavesData> AvailablePredicate { get; private set; }

    private bool _viewed;

    public Notifier(string key, string parentKey = null, Predicate<SavesData> availablePredicate = null) {
        Key = key;
        ParentKey = parentKey;
        AvailablePredicate = availablePredicate;
    }

    public virtual void SetViewed(bool value, SavesData savesData) {
        _viewed = value;
    }

    /// <summary>
    /// Once viewed, the notification is unavailable whatever the predicate says; with no predicate,
    /// an unviewed notifier is always available.
    /// </summary>
    public virtual bool IsAvailable(SavesData savesData) {
        if (_viewed) {
            return false;
        }

        return AvailablePredicate != null ? AvailablePredicate.Invoke(savesData) : true;
    }

    public virtual bool ShoudlClearViewedOnSceneLoad() {
        return true;
    }
}
