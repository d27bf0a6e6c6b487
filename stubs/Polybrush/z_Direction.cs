// Stand-in for Polybrush's z_Direction (not the real package): the directions a brush can push along.
namespace Polybrush
{
    public enum z_Direction
    {
        BrushNormal = 0,
        VertexNormal = 1,
        Up = 2,
        Right = 3,
        Forward = 4
    }
}
