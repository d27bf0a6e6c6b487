/*
 * Data holder for a lives request: balance, depositor flag, lives, selection and friend counts.
 */
namespace GameUtils
{
	public class LivesRequestParams
	{
		public BalanceParams balance;
		public bool isDepositor;
		public int livesBalance;
		public int selected;
		public int friends;
	}
}
