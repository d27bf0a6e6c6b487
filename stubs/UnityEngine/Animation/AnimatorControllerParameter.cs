// Stand-in for Unity's UnityEngine.AnimatorControllerParameter (not the engine): a parameter's name and type.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }
}
