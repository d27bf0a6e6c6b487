// Stand-in for Unity's UnityEngine.Renderer (not the engine): holds materials and sorting; nothing is drawn.
// Reading material gives this renderer its own copy of the shared material, as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        private bool _instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                _instanced = false;
            }
        }

        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (_instanced || shared == null) return shared;
                sharedMaterial = new Material(shared) { name = shared.name + " (Instance)" };
                _instanced = true;
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }
}
