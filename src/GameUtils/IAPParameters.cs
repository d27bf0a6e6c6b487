/*
 * Data holder describing an in-app purchase. Its two balance snapshots start as new objects, so
 * callers can set their fields directly.
 */
namespace GameUtils
{
    public class IAPParameters
    {
        public float usdPrice;

        public int coins;

        public bool test;

        public SourceParameters sourceParams;

        public int fbFriends;

        public BalanceParams preBalance = new BalanceParams();

        public BalanceParams postBalance = new BalanceParams();

        public bool newDepositor;
    }
}
