/// <summary>
/// Manages several currencies keyed by CrossCurrency. Per type it reads, adds, takes, spends with a
/// bool result, switches on or off, and checks availability. It also returns the implementers of
/// ICoins, IKeys and IFriendly.
/// </summary>
public interface ICrossCurrencyManager : IBaseManager
{
    int GetCurrency(CrossCurrency crossCurrency);
    void AddCurrency(CrossCurrency crossCurrency, int value);
    void TakeCurrency(CrossCurrency crossCurrency, int value);
    void SetActiveCurrency(CrossCurrency currencyType, bool status);
    bool IsAvaliable(CrossCurrency currencyType);
    bool TrySpentCurrency(CrossCurrency currencyType,int value);
    ICoins FindForCoins();
    IKeys FindForKeys();
    IFriendly FindForFriendly();
}
