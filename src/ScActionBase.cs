using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// One scripted step of a stage. ActionStage starts the waiting actions in order; a running action
/// blocks the next one until it finishes, a detached one (DoNotWaitForFinish) does not.
/// </summary>
public class ScActionBase : ScriptableObject
{
    public enum State
    {
        Waiting,
        Running,
        Detached,
        Completed
    }

    public bool DoNotWaitForFinish;

    [System.NonSerialized]
    public State CurrentState;

    [System.NonSerialized]
    public Quest ParentQuest;

    [System.NonSerialized]
    public ActionPriorityWeight ActionWeight;

    public virtual ScActionBase GetAction(Quest parentQuest)
    {
        ParentQuest = parentQuest;
        return this;
    }

    public virtual void Start()
    {
        CurrentState = DoNotWaitForFinish ? State.Detached : State.Running;
    }

    public virtual void Update()
    {
    }

    public virtual void Finish()
    {
        CurrentState = State.Completed;
    }

    public virtual void ForceFinish()
    {
        CurrentState = State.Completed;
    }

    public bool IsWaiting()
    {
        return CurrentState == State.Waiting;
    }

    public bool IsRunning()
    {
        return CurrentState == State.Running;
    }

    public bool IsRunningOrDetached()
    {
        return CurrentState == State.Running || CurrentState == State.Detached;
    }

    public bool IsCompleted()
    {
        return CurrentState == State.Completed;
    }

    /// <summary>
    /// The number of tutorial steps the action reports with TrackStep.
    /// </summary>
    public virtual int GetStepsCount()
    {
        return 0;
    }

    public ActionPriorityWeight GetPriorityWeight()
    {
        return ActionWeight;
    }

    protected void TrackStep(int step)
    {
        if (ParentQuest != null && AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TutorialSteps.OnQuestActionStep(this, step);
        }
    }
}
