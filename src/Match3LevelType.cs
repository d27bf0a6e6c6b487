/*
 * Identifies a Match3 level by engine type and key. CheckFilter uses this value as a filter in
 * which an empty or null key matches any key of the same type.
 */
using UnityEngine;

/// <summary>
/// Клас, описывающий данный уровня из Match3
/// </summary>
[System.Serializable]
public struct Match3LevelType
{
    public Match3Engine.Match3Type match3Type;
    public string key;

    public bool CheckFilter(Match3LevelType other)
    {
        if (match3Type != other.match3Type)
        {
            return false;
        }
        if (!string.IsNullOrEmpty(key) && !key.Equals(other.key))
        {
            return false;
        }
        return true;
    }
}
