/// <summary>
/// Manages one currency: reports its CrossCurrency and reads, adds, takes, spends or toggles it.
/// </summary>
public interface ICurrency : IBaseManager
{
    CrossCurrency GetCurrent();
    void AddCurrency(int value); 
    int GetCurrency();
    void SetActiveCurrency(bool status);
    bool IsAvailable();
    void TakeCurrency(int value);
    bool TrySpentCurrency(int value);
}
