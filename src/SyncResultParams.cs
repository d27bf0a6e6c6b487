/// <summary>
/// A save synchronization that picked one of two saves: the levels and balances of both, and how.
/// </summary>
public class SyncResultParams
{
    public int levelNew;
    public int levelOld;
    public BalanceParams balanceNew;
    public BalanceParams balanceOld;
    public bool isDepositor;
    public bool isServer;
    public bool isPopup;
}
