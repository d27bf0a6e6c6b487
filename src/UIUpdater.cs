/*
 * Repeats an action at a fixed interval while the component is enabled. StopUpdater disables the
 * component and drops the action.
 */
using System;
using UnityEngine;

public class UIUpdater : MonoBehaviour
{
    private Action _updateAction;

    private float _startDelay;
    private float _delay;

    public void StartUpdater(Action updateAction, float delay = 1)
    {
        _updateAction = updateAction;
        _startDelay = delay;
        // Zero makes the first tick fire on the next Update; with a delay of 1, ticks come at
        // roughly 0, 1 and 2 seconds.
        _delay = 0;
        enabled = true;
    }

    public void StopUpdater()
    {
        enabled = false;
        _updateAction = null;
    }

    void Update()
    {
        _delay -= Time.deltaTime;

        if (_delay < 0)
        {
            EventHelper.SafeCall(_updateAction);
            _delay = _startDelay;
        }
    }
}
