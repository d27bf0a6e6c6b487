/*
 * One roulette sector, holding its reward list and configured weight; the weight is reported as
 * zero when the sector may not pay out.
 */
using System.Linq;

public class RouletteSector
{
    #region Internal

    private RewardsList _rewardList;
    private int _weight;

    #endregion

    #region Ctor

    public RouletteSector(RouletteSectorData rsd, int index)
    {
        _rewardList = new RewardsList(rsd.rewardsData);
        _weight = rsd.weight;
        Index = rsd.index;
    }

    #endregion

    #region Properties

    public int Index { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// The weight becomes 0 when the roulette has no recorded spins, or when any reward in the list
    /// cannot be received from the roulette, so a single blocked reward removes the whole sector
    /// from Spin.
    /// </summary>
    public int GetActualWeight(string id, SavesData savesData)
    {
        int ret = savesData.Roulette.SpinsUsed(id) <= 0 ? 0 : _weight;
        if (ret > 0)
        {
            // Checking - adding the reward is possible when the player doesn't have limits for it on the device
            var anyOverNotReceivable = _rewardList.Rewards.Any(x => !x.IsReceivableFromRoulette());
            if (anyOverNotReceivable)
                return 0;
        }
        return ret;
    }

    public RewardsList GetRewardList()
    {
        return _rewardList;
    }

    #endregion
}
