/// <summary>
/// Tracks the current Match3Type and returns the IMatch3Manager for it or for any given type.
/// </summary>
public interface ITypeManager : IBaseManager
{
    IMatch3Manager GetCurrentMatch3Type();
    void SetCurrentMatch3Type(Match3Engine.Match3Type match3Type);
    IMatch3Manager GetMatch3TypeByType(Match3Engine.Match3Type match3Type);
    Match3Engine.Match3Type GetMatch3Type();
}
