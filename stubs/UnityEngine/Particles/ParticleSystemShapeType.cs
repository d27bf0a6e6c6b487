// Stand-in for Unity's UnityEngine.ParticleSystemShapeType (not the engine): the shapes the game names, with Unity's values.
namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Cone = 4,
        Circle = 10
    }
}
