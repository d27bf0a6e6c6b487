/*
 * Adapts a single DOTween tween to the building animation interface, passing Play and Kill
 * straight to it.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingTweener : IBuildingAnimation
{
    private Tween _tween;

    public BuildingTweener(Tween tween)
    {
        _tween = tween;
    }

    public void Play()
    {
        _tween.Play();
    }

    public void Kill()
    {
        _tween.Kill();
    }
}
