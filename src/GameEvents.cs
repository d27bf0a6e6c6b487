/*
 * Two highest-priority game events that start quest flow elsewhere and count as finished once
 * ActionManager reports nothing running: one runs the quest system's zero quests, the other plays
 * the cutscene named by its quest name.
 */
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;

public class RunZeroQuestsGameEvent : BaseGameEvent
{
    public RunZeroQuestsGameEvent()
        : base(GameEventsPriority.Highest)
    {
    }

    public override string GetName()
    {
        return "runzeroquests";
    }

    public override bool IsCompleted()
    {
        return !ActionManager.Instance.IsRunning;
    }

    public override void Start()
    {
        QuestSystem.Instance.RunZeroQuests();
    }
}

public class RunQuestGameEvent : BaseGameEvent
{
    private string _questName;
    private Action _startAction;

    public RunQuestGameEvent(string questName, Action startAction = null)
        : base(GameEventsPriority.Highest)
    {
        _questName = questName;
        _startAction = startAction;
    }

    public override string GetName()
    {
        return _questName;
    }

    public override bool IsCompleted()
    {
        // Completion follows global ActionManager state, so any running action keeps this event
        // pending.
        return !ActionManager.Instance.IsRunning;
    }

    public override void Start()
    {
        ActionManager.Instance.TryPlayCutscene(_questName, (Quest quest) =>
        {
            // The optional start action fires from the cutscene callback, not directly in Start.
            if (_startAction != null)
                _startAction();
        });
    }
}
