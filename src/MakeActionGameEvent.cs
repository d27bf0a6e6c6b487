/*
 * Game event that runs an action once. With no condition it runs immediately in Start; otherwise a
 * coroutine on GameController checks the condition every frame and runs the action on the first
 * frame the condition holds.
 */
using System;
using System.Collections;

public class MakeActionGameEvent : BaseGameEvent
{
    private Action _action;
    private Func<bool> _condition;

    public MakeActionGameEvent(Action action, Func<bool> condition = null, GameEventsPriority priority = GameEventsPriority.Normal)
        :base(priority)
    {
        _action = action;
        _condition = condition;
    }

    public override string GetName()
    {
        return "MakeActionGameEvent";
    }

    public override bool IsCompleted()
    {
        // Reports done at once, even while the action still waits on its condition.
        return true;
    }

    public override void Start()
    {
        if (_action != null)
        {
            if (_condition == null)
            {
                _action();
                _action = null;
            }
            else
            {
                GameController.Instance.StartCoroutine(ConditionCheck());
            }
        }
    }

    private IEnumerator ConditionCheck()
    {
        while (!_condition())
            yield return 0;

        _action();
        _action = null;
        _condition = null;
    }
}
