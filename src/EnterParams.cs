/// <summary>
/// What analytics reports when the game is entered: balances, Facebook friends and payer status.
/// </summary>
public class EnterParams
{
    public BalanceParams balance;
    public int friends;
    public bool isDepositor;
}
