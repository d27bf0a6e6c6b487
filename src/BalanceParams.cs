/*
 * Snapshot of the player's currencies and boosters for analytics. The getters read fixed
 * positions, so FillParams must run first, or they throw for an out-of-range index.
 */
using System.Collections.Generic;

public class BalanceParams
{
	public List<int> CurrencyBalance = new List<int>();

	public List<int> BoosterBalance = new List<int>();

	public void FillParams(SavesData savesData)
	{
		// The order is fixed as coins, Frendies, stars, which is what the getters' indexes 0, 1
		// and 2 rely on. Frendies become 0 when savesData.GR is null.
		CurrencyBalance.Add(savesData.Progress.Coins);
		CurrencyBalance.Add((savesData.GR != null) ? savesData.GR.GetResourceAmount(CrossCurrency.Frendies) : 0);
		CurrencyBalance.Add(savesData.Progress.Stars);
		// Booster counts follow the order of AnalyticsConstants.boosterAnalyticsIds.
		for (int i = 0; i < AnalyticsConstants.boosterAnalyticsIds.Length; i++)
		{
			BoosterBalance.Add(savesData.GetBoosterCount(AnalyticsConstants.boosterAnalyticsIds[i]));
		}
	}

	public int GetCoins()
	{
		return CurrencyBalance[0];
	}

	public int GetFriendies()
	{
		return CurrencyBalance[1];
	}

	public int GetKeys()
	{
		return CurrencyBalance[2];
	}
}
