/// <summary>
/// Base of the game's manager interfaces (match-3 types, currencies).
/// </summary>
public interface IBaseManager
{
}
