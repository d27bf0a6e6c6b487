/*
 * Passes the emission of a particle prefab to the shared particle holder after the given delay.
 * The holder keeps one instance per prefab, so this class creates no objects itself.
 */
using UnityEngine;

public class BuildingPSPrefabEmitter : IBuildingAnimation
{
    private readonly ParticleSystem _psPrefab;
    private readonly PSEmitParams _emitParams;
    private readonly float _delay;

    public BuildingPSPrefabEmitter(ParticleSystem psPrefab, PSEmitParams emitParams, float delay)
    {
        _psPrefab = psPrefab;
        _emitParams = emitParams;
        _delay = delay;
    }

    public void Play()
    {
        InvokeHelper.Invoke(() =>
        {
            MonoSingleton<ParticleSystemsHolder>.Instance.Emit(_psPrefab, _emitParams);
        }, _delay);
    }

    public void Kill()
    {
    }
}
