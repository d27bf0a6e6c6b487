// Stand-in for Unity's UnityEngine.MeshFilter (not the engine): holds the mesh a MeshRenderer shows.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }
}
