/// <summary>
/// Adds keys and tries subtracting stars, returning a bool.
/// </summary>
public interface IKeys
{
    void AddKeys(int addValue, bool ignoreSave = false, bool refreshUI = true);
    bool TrySubstractStars(int starsToSubstract);
}
