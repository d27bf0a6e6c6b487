/*
 * Plays an existing particle system after a delay. If a callback is given, it is called with that
 * system once the system's main duration has passed after the start.
 */
using System;
using UnityEngine;

public class BuildingPSEmitter : IBuildingAnimation
{
    private readonly ParticleSystem _ps;
    private readonly float _delay;
    private readonly Action<ParticleSystem> _callback;

    public BuildingPSEmitter(ParticleSystem ps, float delay, Action<ParticleSystem> particleCallback = null)
    {
        _ps = ps;
        _delay = delay;
        _callback = particleCallback;
    }

    public void Play()
    {
        if (_ps == null)
        {
            return;
        }

        InvokeHelper.Invoke(() =>
        {
            _ps.Play();
        }, _delay);

        if (_callback != null)
        {
            // The callback time is the delay plus the main duration, read when Play is called; for
            // example 0.5 + 2 gives 2.5 s.
            InvokeHelper.Invoke(() => { _callback(_ps); }, _delay + _ps.main.duration);
        }
    }

    public void Kill()
    {
    }
}
