/*
 * Base for event parts that take part in match-3 level flow. Every hook is an empty virtual except
 * TryExitFromLevel, and handlers are ordered by Prior through CompareTo.
 */
using System;
using System.Collections;
using UnityEngine;
using Match3Engine;

public abstract class Match3TaskLogicEventPart : EventPart, IMatch3TaskLogicHandler, IEventHandler, IComparable<IMatch3TaskLogicHandler>
{
    [SerializeField]
    protected int prior;

    public int Prior
    {
        get { return prior; }
        set { prior = value; }
    }

    public virtual void Init(LevelLogic levelLogic)
    {
    }

    public virtual void OnFirstMove()
    {
    }

    public virtual void OnLevelWasFinished(LevelFinishData levelFinishData)
    {
    }

    public virtual void OnLevelWasFailed()
    {
    }

    /// <summary>
    /// Sorts in ascending Prior order, so Prior 10 against 50 returns -1.
    /// </summary>
    public int CompareTo(IMatch3TaskLogicHandler other)
    {
        if (Prior == other.Prior)
            return 0;
        return Prior > other.Prior ? 1 : -1;
    }

    public virtual void OnSendRewardsBeforeConvert()
    {
    }

    public virtual void OnSendRewardsAfterConvert(int coinsCount)
    {
    }

    public virtual void StartLevel()
    {
    }

    public virtual void QuitLevel()
    {
    }

    /// <summary>
    /// By default only the try-again callback runs, and exitToMainScene is ignored.
    /// </summary>
    public virtual void TryExitFromLevel(Action tryAgainCallback, Action exitToMainScene)
    {
        if (tryAgainCallback != null)
            tryAgainCallback();
    }

    public virtual IEnumerator SetExtraBoosters()
    {
        yield break;
    }
}
