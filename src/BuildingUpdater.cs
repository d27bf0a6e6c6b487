/*
 * Invokes a UnityEvent repeatedly, at most once per frame and only after more than the set
 * duration has passed since the last invocation.
 */
using UnityEngine;
using UnityEngine.Events;

public class BuildingUpdater : MonoBehaviour
{
    [SerializeField] private float _duration;
    [SerializeField] private UnityEvent _event;
    private float _lastUpdateTime;

    private void Update()
    {
        if (_event == null)
        {
            return;
        }

        // With the last time starting at 0 and a duration of 2, the first call happens once
        // Time.time exceeds 2.
        if (_lastUpdateTime < Time.time - _duration)
        {
            _lastUpdateTime = Time.time;
            _event.Invoke();
        }
    }
}
