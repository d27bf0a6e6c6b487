/*
 * Persistent singleton that starts coroutines for callers that are not MonoBehaviours, either
 * running a routine directly or calling an action after a wait.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines and delayed actions for plain classes; it survives scene loads.
/// </summary>
public class InvokeHelper : MonoSingleton<InvokeHelper>
{
    protected override void Init()
    {
        base.Init();
        // Kept across scene loads so pending coroutines are not stopped by a scene change.
        DontDestroyOnLoad(gameObject);
    }

    public static Coroutine Invoke(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    public static Coroutine Invoke(Action action, float delay)
    {
        // A delay of 0 or less yields null, so the action still waits one frame instead of running
        // at once.
        return Instance.StartCoroutine(Delayed(action, delay > 0f ? new WaitForSeconds(delay) : null));
    }

    public static Coroutine Invoke(Action action, YieldInstruction wait)
    {
        return Instance.StartCoroutine(Delayed(action, wait));
    }

    private static IEnumerator Delayed(Action action, YieldInstruction wait)
    {
        yield return wait;
        action();
    }
}
