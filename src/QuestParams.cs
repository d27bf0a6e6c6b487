/// <summary>
/// Field bag for one quest analytics event, filled by QuestCompletedAction.
/// </summary>
public class QuestParams
{
	public string questId;

	public string questType;

	public string actionId;

	public int coinsSpent;

	public int friendiesSpent;

	public int currencysSpent;

	public int keysSpent;

	public string skinId;

	public bool locationUnlocked;

	public BalanceParams balance;
}
