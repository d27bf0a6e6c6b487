/*
 * Keeps playing randomly picked idle animations on track 0 of a SkeletonGraphic, starting the next
 * pick once the previous animation's duration has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class SpineAnimatorController : MonoBehaviour
{
    [SerializeField] private SkeletonGraphic _spine;
    [SerializeField]
    [SpineAnimation]
    private string[] _idleAnimations;

    private void OnEnable()
    {
        StartCoroutine(Idle());
    }

    private IEnumerator Idle()
    {
        while (true)
        {
            // Needs at least one entry; the int overload of Random.Range excludes its upper bound,
            // so every picked index is valid.
            var idle = _idleAnimations[UnityEngine.Random.Range(0, _idleAnimations.Length)];
            var duration = PlayAnim(idle);
            yield return new WaitForSeconds(duration);
        }
    }

    private float PlayAnim(string animName, bool loop = false)
    {
        var anim = _spine.SkeletonData.FindAnimation(animName);
        if (anim != null)
        {
            _spine.AnimationState.SetAnimation(0, animName, loop);
            return anim.duration;
        }
        // A name that is missing from the skeleton data plays nothing and waits one second before
        // the next pick.
        return 1;
    }
}
