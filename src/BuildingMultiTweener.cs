/*
 * Wraps an array of DOTween tweens so they are played or killed together as one building
 * animation, in array order.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingMultiTweener : IBuildingAnimation
{
    private Tween[] _tweens;

    public BuildingMultiTweener(Tween[] tweens)
    {
        _tweens = tweens;
    }

    public void Kill()
    {
        foreach (var tween in _tweens)
        {
            tween.Kill();
        }
    }

    public void Play()
    {
        foreach (var tween in _tweens)
        {
            tween.Play();
        }
    }
}
