/*
 * Singleton that emits particles from prefabs. On first use it instantiates one child copy of each
 * prefab, keyed by the prefab's instance id, and then emits into that copy. The copy's first burst
 * decides how many particles to emit, and each particle gets its own position, scattered in a disc
 * when the shape is Circle.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemsHolder : MonoSingleton<ParticleSystemsHolder>
{
    private Dictionary<int, ParticleSystem> _psInstances = new Dictionary<int, ParticleSystem>();

    public void Emit(ParticleSystem ps, PSEmitParams emitParams)
    {
        var id = ps.GetInstanceID();
        if (!_psInstances.ContainsKey(id))
        {
            var psInstance = Instantiate(ps.gameObject, transform).GetComponent<ParticleSystem>();
            psInstance.transform.localPosition = Vector3.zero;
            _psInstances.Add(id, psInstance);
        }

        var instance = _psInstances[id];
        var emitCount = 1;
        var emission = instance.emission;
        if (emission.burstCount > 0)
        {
            // Only the first burst is read. The integer Random.Range excludes its maximum, hence
            // the +1, so a min of 2 and a max of 4 gives 2, 3 or 4 particles.
            var burst = instance.emission.GetBurst(0);
            emitCount = Random.Range((int) burst.minCount, burst.maxCount + 1);
        }

        for (int i = 0; i < emitCount; i++)
        {
            // Params are built once per particle, so each particle gets its own random position in
            // the Circle case.
            var unityEmitParams = GetUnityEmitParams(emitParams);
            instance.Emit(unityEmitParams, 1);
        }
    }

    private ParticleSystem.EmitParams GetUnityEmitParams(PSEmitParams emitParams)
    {
        var unityEmitParams = new ParticleSystem.EmitParams();
        switch (emitParams.shapeType)
        {
            case ParticleSystemShapeType.Circle:
                // The distance is uniform along the radius rather than over the area, so points
                // gather toward the centre. The offset lies in the XY plane.
                var distance = Random.Range(0f, emitParams.radius);
                var angle = Random.Range(0, 2f * Mathf.PI);
                unityEmitParams.position = emitParams.position
                                           + new Vector3(distance * Mathf.Cos(angle),
                                               distance * Mathf.Sin(angle));
                break;
            default:
                unityEmitParams.position = emitParams.position;
                break;
        }

        unityEmitParams.startColor = emitParams.startColor;
        return unityEmitParams;
    }
}
