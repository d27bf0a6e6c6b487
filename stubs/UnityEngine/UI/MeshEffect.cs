// Stand-in for Unity (not the engine): UnityEngine.UI mesh effects - BaseMeshEffect, VertexHelper and UIVertex (meshes are kept, not drawn).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public int currentVertCount => _vertices.Count;

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];

        public void SetUIVertex(UIVertex vertex, int i) => _vertices[i] = vertex;

        // One vertex per triangle corner, in triangle order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in _indices) stream.Add(_vertices[index]);
        }
    }
}
