// Stand-in for Polybrush's z_BrushMirror (not the real package): axis flags a brush mirrors across.
namespace Polybrush
{
    [System.Flags]
    public enum z_BrushMirror
    {
        None = 0x0,
        X = 0x1,
        Y = 0x2,
        Z = 0x4
    }
}
