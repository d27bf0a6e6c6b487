// Stand-in for Unity's UnityEngine.AnimationEvent (not the engine): the data an animation event passes to its function.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string stringParameter { get; set; }
    }
}
