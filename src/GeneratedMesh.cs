/*
 * Builds a flat mesh from the vertices array, scaled by scaleCoef, and triangulates it with
 * Triangulator using the X and Y of each point. It assigns the mesh to meshFilter and paints every
 * vertex with one color. The color property repaints through SetColor, which needs a mesh from
 * GenerateMesh to exist first.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class GeneratedMesh : MonoBehaviour
{
    /// <summary>
    /// Must be set in the inspector. RequireComponent only ensures a MeshFilter exists on the
    /// object.
    /// </summary>
    public MeshFilter meshFilter;
    public Mesh mesh;
    public Vector3[] vertices;
    private Vector3[] _vertices;
    private const string MESH_NAME = "GeneratedMesh";


    public Color m_color = Color.black;
    public float height = 1f;
    public float width = 1f;
    public float scaleCoef = 1f;




    [ContextMenu("GenerateMesh")] void GenerateMesh()
    {
        _vertices = new Vector3[vertices.Length];
        Vector2[] _vertices2D = new Vector2[_vertices.Length];

        for (int i = 0; i < _vertices.Length; i++)
        {
            _vertices[i] = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z) * scaleCoef;
            // The implicit Vector3 to Vector2 conversion drops z, so triangulation works on the
            // outline as seen along the z axis.
            _vertices2D[i] = _vertices[i];
        }

        // A new Mesh is created on every run and the previous one is replaced in meshFilter.
        mesh = new Mesh();

        mesh.name = MESH_NAME;

        mesh.vertices = _vertices;

        Triangulator tr = new Triangulator(_vertices2D);

        int[] indices = tr.Triangulate();

        mesh.triangles = indices;

        // Normals and bounds are recomputed after the triangles are set, since both depend on
        // them.
        mesh.RecalculateNormals();

        mesh.RecalculateBounds();

        meshFilter.mesh = mesh;

        SetColor();
    }



    public Color color
    {
        get => m_color;
        set
        {
            m_color = value;
            SetColor();
        }
    }

    void SetColor()
    {
        // One color per vertex, because Mesh.colors must match the vertex count.
        var colors = new Color[mesh.vertices.Length];

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = m_color;
        }
        mesh.colors = colors;
    }


}
