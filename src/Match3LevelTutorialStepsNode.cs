using System;
using UnityEngine;

/// <summary>
/// Tutorial steps of one match-3 level: MinStep when it starts, the next step when it is completed.
/// </summary>
[Serializable]
public class Match3LevelTutorialStepsNode
{
    [SerializeField] private int _levelId;
    [SerializeField] private int _minStep;

    public int LevelId
    {
        get { return _levelId; }
    }

    public int GetStepForLevelStart()
    {
        return _minStep;
    }

    public int GetStepForLevelComplete()
    {
        return _minStep + 1;
    }
}
