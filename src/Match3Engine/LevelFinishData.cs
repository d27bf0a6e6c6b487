/*
 * Carries one finished level's results: level number, three bonus counts, coins earned and
 * tournament points. The constructor zeroes three writable fields: oldCoins, oldStars and addKeys.
 */
namespace Match3Engine
{
	public class LevelFinishData
	{
		public readonly int levelNum;
		public readonly int bonus1count;
		public readonly int bonus2count;
		public readonly int bonus3count;
		public readonly int coins;

		public int oldCoins;
		public int oldStars;

		public int addKeys;

		public readonly int tPoints;

		public LevelFinishData(int pLevelNum, int pBonus1Count, int pBonus2Count, int pBonus3Count, int pCoins, int ptPoints)
		{
			levelNum = pLevelNum;
			bonus1count = pBonus1Count;
			bonus2count = pBonus2Count;
			bonus3count = pBonus3Count;
			tPoints = ptPoints;
			coins = pCoins;

			oldCoins = 0;
			oldStars = 0;
			addKeys = 0;
		}
	}
}
