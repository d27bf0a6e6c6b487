// Stand-in for Unity's UnityEngine.Mesh (not the engine): vertices, triangles, colours; normals and bounds computed as Unity does.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Color[] _colors = new Color[0];

        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
        /// <summary>
        /// Indices are stored without checking them against the vertex count, unlike Unity, which
        /// logs an error and keeps the old triangles, so a bad index here throws later in
        /// RecalculateNormals.
        /// </summary>
        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
        public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = (Color[])value.Clone(); }
        public Vector3[] normals { get; private set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        /// <summary>Each vertex normal is the normalized sum of its triangles' face normals.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
                Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }

        public void RecalculateBounds()
        {
            Vector3 min = _vertices.Length > 0 ? _vertices[0] : Vector3.zero, max = min;
            foreach (Vector3 v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }
    }
}
