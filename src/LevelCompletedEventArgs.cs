using UnityEngine;

/// <summary>
/// Уровень пройден!
/// В параметрах прийдет тип уровня и его ID
/// </summary>
public class LevelCompletedEventArgs : GameEventArgs
{
    /// <summary>
    /// Level type and id of the finished level, plus whether it counted as completed.
    /// </summary>
    public Match3LevelType type;
    public int id;
    public bool isCompleted;
}
