/// <summary>
/// Spends, adds and refreshes the frendies currency; spending returns a bool.
/// </summary>
public interface IFriendly
{
    bool TrySpendFrendies(int value);
    void AddFrendies(int value);
    void UpdateFriendies();
}
