/*
 * Moves a transform, or its first child when _moveChild is set, to a random local point within
 * ±_maxDelta on x and y, one DOTween move after another. Each finished move calls RestartTweener
 * again, so the motion keeps looping. A move's duration is either a random time between the two
 * duration bounds or the distance divided by a random speed.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class TweenBouncer : MonoBehaviour
{
    [SerializeField] private float _minDuration;
    [SerializeField] private float _maxDuration;

    [SerializeField] private float _maxDelta;

    [SerializeField] private float _minSpeed;
    [SerializeField] private float _maxSpeed;

    [SerializeField] private bool _moveChild;
    [SerializeField] private bool _useSpeed;

    private Transform _target;

    private Tween _tween;

    private void Awake()
    {
        // Resolved once in Awake so Start and every restart move the same transform; with
        // _moveChild set, the object needs at least one child.
        _target = _moveChild ? transform.GetChild(0) : transform;
    }

    private void Start()
    {
        RestartTweener();
    }

    public void RestartTweener()
    {
        if (_tween != null)
        {
            // Killed without completing, so its OnComplete does not fire and start a second chain
            // of moves.
            _tween.Kill(false);
        }

        var v3 = GetRandomPosition();

        var duration = _useSpeed ? GetRandomDuration(v3) : GetRandomDuration();

        _tween = _target.DOLocalMove(v3, duration).OnComplete(RestartTweener);
    }

    private Vector3 GetRandomPosition()
    {
        return new Vector2(Random.Range(-_maxDelta, _maxDelta), Random.Range(-_maxDelta, _maxDelta));
    }

    private float GetRandomDuration(Vector2 v2)
    {
        // Only x and y count; a target 3 units away at a speed of 1.5 gives a 2-second move.
        float distance = Vector2.Distance(v2, _target.localPosition);

        var speed = Random.Range(_minSpeed, _maxSpeed);

        return distance/speed;
    }

    private float GetRandomDuration()
    {
        return Random.Range(_minDuration, _maxDuration);
    }
}
