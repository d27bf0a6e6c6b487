/*
 * Transition that plays a single animation clip on its own object through a playable graph. It
 * adds an Animator when needed and tears down both the graph and the Animator once the clip's
 * length has elapsed. Animation events that call Event are routed to the UnityEvents in the events
 * list, matched by the event's string parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Animations;

public class BuildingPlayableTransition : BuildingTransitionAnimation
{
    public AssetBundleAnimationClip clipData;

    [SerializeField] private bool _disableOnComplete;
    private PlayableGraph _playableGraph;
    private Animator _animator;

    [Tooltip("Use Function - \"Event\"")]
    public List<m_AnimationEvent> events;

    [Serializable]
    public struct m_AnimationEvent
    {
        public string name;
        public UnityEvent m_event;
    }

    public override void PlayAnimation()
    {
        gameObject.SetActive(true);
        UpdateAnimator();

        // A fresh graph is created here and then destroyed again before PlayClip, which writes its
        // own graph into the same field.
        _playableGraph = PlayableGraph.Create();

        var animClip = clipData.GetSource();
        if (animClip != null)
        {
            if (_playableGraph.IsValid())
                _playableGraph.Destroy();
            var animationClipPlayable = AnimationPlayableUtilities.PlayClip(_animator, animClip, out _playableGraph);
            // Completion is timed by the clip length rather than read from the graph's state.
            InvokeHelper.Invoke(OnComplete, animClip.length);
        }
        else
        {
            Debug.LogError($"BuildingPlayableTransition animation clip has not been found {clipData.bundleName} {clipData.name}");
            // A missing clip still runs completion at once, so the Animator is removed and the
            // object may be disabled.
            OnComplete();
        }
    }

    private void UpdateAnimator()
    {
        if (_animator != null)
        {
            _animator.enabled = true;
            return;
        }

        if (_animator == null)
        {
            _animator = gameObject.AddComponent<Animator>();
            _animator = gameObject.GetComponent<Animator>();
        }
        else
        {
            _animator = gameObject.GetComponent<Animator>();
        }
    }

    public void OnComplete()
    {
        // The graph is destroyed before the Animator it drives is removed.
        if (_playableGraph.IsValid())
            _playableGraph.Destroy();

        if (_animator != null)
        {
            _animator.enabled = false;
            Destroy(_animator);
        }

        if (_disableOnComplete)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void Event(AnimationEvent eventName)
    {
        // The event's string parameter selects the entry. Only the first entry with a matching
        // name is invoked, and names with no match are ignored.
        int found = events.FindIndex(e => e.name == eventName.stringParameter);
        if (found != -1)
            events[found].m_event.Invoke();
    }
}
