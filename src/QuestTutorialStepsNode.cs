using System;
using UnityEngine;

/// <summary>
/// Tutorial steps of one quest: its journal step, its start step and a step for each listed action
/// (with the action's internal steps after it). A step of 0 is not sent.
/// </summary>
[Serializable]
public class QuestTutorialStepsNode
{
    [SerializeField] private string _questId;
    [SerializeField] private int _journalStep;
    [SerializeField] private int _startStep;
    [SerializeField] private int _actionsMinStep;
    [SerializeField] private string[] _actions = new string[0];

    public string QuestId
    {
        get { return _questId; }
    }

    public int GetStepForJournal()
    {
        return _journalStep;
    }

    public int GetStepForStart()
    {
        return _startStep;
    }

    public int GetStepForAction(ScActionBase action, int internalStep)
    {
        int index = _actions == null ? -1 : Array.IndexOf(_actions, action.name);
        return index < 0 ? 0 : _actionsMinStep + index + internalStep;
    }
}
