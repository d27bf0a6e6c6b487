// Stand-in for Unity's UnityEngine.GUILayout (not the engine): immediate-mode GUI, which draws nothing and is never clicked.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text) => false;
    }
}
