/*
 * Base for staged tutorials that adds a per-frame action, an optional time limit for each stage
 * and click-to-advance on top of UIFUEObject. Each frame, Update either advances on timeout or
 * runs the current action.
 */
using UnityEngine;

public class UIRichFUEObject : UIFUEObject
{
    private System.Action _updateAction;
    private int _stageIndex;
    private bool _calculateTimer;
    private float _endTime;

    public override void SwitchStage(int stageIndex)
    {
        _calculateTimer = false;

        if (stageIndex >= stages.Length)
        {
            _fueWindow.Close();
            return;
        }

        // Stored here so that GetcurrentStage below returns the new stage.
        _stageIndex = stageIndex;
        base.SwitchStage(stageIndex);

        var stage = GetcurrentStage();
        // A positive maxTime arms a deadline, e.g. 5 seconds at time 10 ends at 15; zero or less
        // means no time limit.
        if (stage.maxTime > 0f)
        {
            _calculateTimer = true;
            _endTime = Time.time + stage.maxTime;
        }
    }

    public FUEObjectStage GetcurrentStage()
    {
        return stages[_stageIndex];
    }

    public void SetUpdateAction(System.Action updateAction, bool callImmediately = true)
    {
        _updateAction = updateAction;
        if (callImmediately)
            updateAction?.Invoke();
    }

    public void BreakUpdateAction()
    {
        _updateAction = null;
    }

    public void Update()
    {
        // On timeout it advances and skips the action for that frame.
        if (_calculateTimer && Time.time > _endTime)
        {
            SwitchStage(_stageIndex + 1);
            return;
        }

        _updateAction?.Invoke();
    }

    public override void OnPopupClick()
    {
        SwitchStage(_stageIndex + 1);
    }
}
