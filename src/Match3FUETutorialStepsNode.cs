using System;
using UnityEngine;

/// <summary>
/// Tutorial steps of one match-3 FUE: two steps for each of its first StepsCount screens, shown and
/// done, counted from MinStep.
/// </summary>
[Serializable]
public class Match3FUETutorialStepsNode
{
    [SerializeField] private string _match3FueKey;
    [SerializeField] private int _minStep;
    [SerializeField] private int _stepsCount;

    public string Match3FueKey
    {
        get { return _match3FueKey; }
    }

    /// <summary>
    /// The step of the FUE screen at index, or 0 for a screen the node does not track.
    /// </summary>
    public int TryGetFUEStep(int index, bool isDone)
    {
        if (index < 0 || index >= _stepsCount)
        {
            return 0;
        }
        return _minStep + index * 2 + (isDone ? 1 : 0);
    }
}
