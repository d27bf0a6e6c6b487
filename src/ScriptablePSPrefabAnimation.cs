/*
 * Asset that emits a particle prefab at an object's cached particle position after a delay scaled
 * by the duration multiplier. It spreads the particles over a disc when the radius is positive.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PSPrefabEmitter", menuName = "Scriptable Objects/Building Animations/Particle System Emitter Prefab")]
public class ScriptablePSPrefabAnimation : ScriptableAnimation
{
    [SerializeField] private float _delay;
    [SerializeField] private ParticleSystem _psPrefab;
    [SerializeField] private Color _color;
    [SerializeField] public float _radius;

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams, float durationMultiplier = 1f)
    {
        var delay = _delay * durationMultiplier;
        var emitParams = new PSEmitParams
        {
            startColor = _color,
            shapeType = _radius > 0 ? ParticleSystemShapeType.Circle : ParticleSystemShapeType.Cone,
            radius = _radius,
            position = cgo.particleInfo.parentObj.position + cgo.particleInfo.pos
        };
        return new BuildingPSPrefabEmitter(_psPrefab, emitParams, delay);
    }

    public override void Reset(CachedGameObject cgo)
    {
    }

    public override float CalculateDuration()
    {
        // The duration is the unscaled delay only; the particles' lifetime is not counted.
        return _delay;
    }
}
