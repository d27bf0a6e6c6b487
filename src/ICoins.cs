/// <summary>
/// Spends coins with a bool result, or adds them with earned, save and UI flags.
/// </summary>
public interface ICoins
{
    bool TrySpendCoins(int amount,  bool ignoreSave = false);
    void AddCoins(int addValue, bool earned = false, bool ignoreSave = false, bool refreshUI = true);
}
