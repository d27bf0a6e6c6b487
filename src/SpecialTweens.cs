/*
 * Calls action with target and the seconds since startTime scaled by timeMul; for example,
 * startTime 2, Time.time 3.5 and timeMul 2 give 3.
 */
using System;
using UnityEngine;
using DG.Tweening;

public struct SpecialTween 
{
    public float startTime;
    public float endTime;
    public float timeMul;
    public ISpecialTweenTarget target;
    public Action<ISpecialTweenTarget, float> action;
    public bool killOnNextFrame;

    public void Do()
    {
        var t = Time.time - startTime;
        action(target, t * timeMul);

    }
}
