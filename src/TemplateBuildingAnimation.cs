/*
 * Plays every template animation on the building when it is clicked and ignores further clicks
 * until the longest one has finished. The cached wrapper for the game object is made on the first
 * click and reused after that.
 */
using UnityEngine;

public class TemplateBuildingAnimation : BuildingAnimation {

    [SerializeField] ScriptableAnimation[] _templateAnimations;
    CachedGameObject _currentGO;
    float _endTime;

    public override void AnimateClick() {
        // _endTime starts at 0, so the first click always plays; later clicks are blocked until
        // the longest animation's duration has passed.
        if (Time.time < _endTime)
            return;

        if (_currentGO == null)
            _currentGO = CachedGameObject.CreateCachedGameObject(gameObject);

        var maxDur = 0.0f;
        for (var i = 0; i < _templateAnimations.Length; i++) {
            CreateAnimationAndReset(_currentGO, _templateAnimations[i], 1.0f).Play();
            maxDur = Mathf.Max(_templateAnimations[i].CalculateDuration(), maxDur);
        }

        _endTime = Time.time + maxDur;
    }

    IBuildingAnimation CreateAnimationAndReset(
        CachedGameObject go,
        ScriptableAnimation tmplAnimation,
        float durationMultiplier) {
        // Each template is reset on the object before a fresh animation is built at normal speed
        // (multiplier 1).
        tmplAnimation.Reset(go);

        var animation = tmplAnimation.CreateAnimation(
            go,
            new ScriptableAnimationParams(),
            durationMultiplier);
        return animation;
    }
}
