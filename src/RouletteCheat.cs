/*
 * Parses a debug cheat code that forces roulette outcomes, then tests sectors and rewards against
 * it. SetCheatCode lowercases the code and extracts an optional item index and sector index.
 * CheckSector and CheckReward then filter the candidates, and the cheat counts as active only
 * while the code is non-empty.
 */
using System.Text.RegularExpressions;
using System.Linq;

public class RouletteCheat
{
    private static Regex _rouletteItemRegex = new Regex(@"i([\d]+)");
    private static Regex _sectorIndexRegex = new Regex(@"s([\d]+)");
    private string _cheatCode;
    private RouletteItem _rouletteItem;
    private int _sectorIndex = -1;

    /// <summary>
    /// Each call resets both targets first. The first "i" followed by digits picks an item by
    /// index, and the first "s" followed by digits picks a sector, so "i3s2" sets both. A digit run
    /// too large for int makes Convert.ToInt32 throw.
    /// </summary>
    public void SetCheatCode(string cheatCode)
    {
        _cheatCode = cheatCode.ToLower();
        _rouletteItem = null;
        _sectorIndex = -1;

        Match m = _rouletteItemRegex.Match(_cheatCode);
        if (m.Success)
        {
            _rouletteItem = ResourceManager.GetRouletteItemsCollections().GetItemByIndex(System.Convert.ToInt32(m.Groups[1].Value));
        }

        m = _sectorIndexRegex.Match(_cheatCode);
        if (m.Success)
        {
            _sectorIndex = System.Convert.ToInt32(m.Groups[1].Value);
        }
    }

    public bool IsEnabled()
    {
        return !string.IsNullOrEmpty(_cheatCode);
    }

    public bool CheckSector(RouletteSector rs)
    {
        // A sector target overrides everything else; without one, a sector matches when any of its
        // rewards passes CheckReward.
        if (_sectorIndex >= 0)
        {
            return _sectorIndex == rs.Index;
        }
        else
        {
            return rs.GetRewardList().Rewards.Any(x => CheckReward(x));
        }
    }

    /// <summary>
    /// An item target matches only a RouletteItemReward whose ItemId equals that item's name.
    /// Otherwise the exact codes c, b, k and l match coins, booster, keys and infinite-lives
    /// rewards, and any other code matches every reward.
    /// </summary>
    public bool CheckReward(BaseReward br)
    {
        if (_rouletteItem != null)
        {
            RouletteItemReward riReward = br as RouletteItemReward;
            return riReward != null && riReward.ItemId == _rouletteItem.name;
        }

        if ("c".Equals(_cheatCode))
        {
            return br as CoinsReward != null;
        }

        if ("b".Equals(_cheatCode))
        {
            return br as BoosterReward != null;
        }

        if ("k".Equals(_cheatCode))
        {
            return br as KeysReward != null;
        }

        if ("l".Equals(_cheatCode))
        {
            return br as InfiniteLivesReward != null;
        }

        return true;

    }
}
