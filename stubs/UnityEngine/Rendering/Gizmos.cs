// Stand-in for Unity's UnityEngine.Gizmos (not the engine): editor drawing, which draws nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawMesh(Mesh mesh) { }
    }
}
