// Stand-in for DOTween's enums (not the real package): LoopType, PathType, PathMode.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    // Only orients a look-ahead, which nothing here sets; kept as the path shortcuts take it.
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }
}
