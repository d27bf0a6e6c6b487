// Stand-in for Unity's UnityEngine.AnimatorControllerParameterType (not the engine), with Unity's values.
namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }
}
