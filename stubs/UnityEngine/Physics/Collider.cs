// Stand-in for Unity's UnityEngine.Collider (not the engine): a 3D collider holding its settings; nothing is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
}
