// Stand-in for Unity's UnityEngine.GUI (not the engine): immediate-mode GUI, which draws nothing and is never clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextField(Rect position, string text) => text;
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
    }
}
