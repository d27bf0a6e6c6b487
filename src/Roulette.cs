/*
 * Weighted random spin over roulette sectors, with a separate sector set for each spin count. The
 * constructor copies the id, assets and gift spins from RouletteSettings and builds one sector
 * list per configured set. Spin picks a set from the spins recorded in SavesData and draws a
 * sector by cumulative weight.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Roulette
{
    /// <summary>
    /// endRange is the running weight total up to and including this sector, used as an exclusive
    /// upper bound.
    /// </summary>
    private struct SectorRange
    {
        public readonly RouletteSector sector;
        public readonly int endRange;

        public SectorRange(RouletteSector pSector, int pWeight)
        {
            sector = pSector;
            endRange = pWeight;
        }
    }

    #region Fields

    private List<RouletteSector>[] _sectors;

    #endregion

    #region Ctor

    public Roulette(RouletteSettings rs)
    {
        Id = rs.id;
        AnimationSettingsAsset = rs.asset;
        InfoAssetId = rs.info;
        GiftSpins = rs.giftSpins;

        int length = rs.sectorsSets.Length;
        _sectors = new List<RouletteSector>[length];

        for (int i = 0; i < length; i++)
        {
            _sectors[i] = new List<RouletteSector>();
            foreach (var rRsd in rs.sectorsSets[i].sectors)
                _sectors[i].Add(new RouletteSector(rRsd, 0));
        }
    }

    #endregion

    #region Properties

    public string Id { get; private set; }

    public string AnimationSettingsAsset { get; private set; }

    public string InfoAssetId { get; private set; }

    public int GiftSpins { get; private set; }

    #endregion

    #region Methods

    public RouletteSector Spin(SavesData savesData, RouletteCheat cheat = null)
    {
        int sum = 0;
        var sectorsRange = new List<SectorRange>(_sectors.Length);
        int pSpinsUsed = savesData.Roulette.SpinsUsed(Id);
        // The set index is spins used minus one, capped at the last set: with 3 sets, 1 spin picks
        // set 0 and 5 spins pick set 2. At least one recorded spin is expected.
        var passList = _sectors[Mathf.Min(pSpinsUsed - 1, _sectors.Length - 1)];
        for (int i = 0; i < passList.Count; i++)
        {
            var s = passList[i];

            // A cheat can exclude sectors, and zero-weight sectors are left out, so they can never
            // be drawn.
            if (cheat != null && !cheat.CheckSector(s))
                continue;
            
            int weight = s.GetActualWeight(Id, savesData);
            if (weight > 0)
            {
                sum += weight;
                sectorsRange.Add(new SectorRange(s, sum));
            }
        }


        if (sectorsRange.Count == 0)
            return null;

        // Weights 10, 0 and 30 give ranges 10 and 40; Random.Range draws from 0 to 39, so 25 falls
        // to the third sector.
        int random = Random.Range(0, sum);

        return sectorsRange.FirstOrDefault(x => random < x.endRange).sector;
    }

    public IAPProduct GetIAPProduct()
    {
        return MonoSingleton<IapController>.Instance.ProductsStorage.GetProducts().FirstOrDefault(RouletteProductPredicate);
    }

    #endregion

    #region Utils

    /// <summary>
    /// Matches only SecretProduct items whose RouletteSpinReward names this roulette's Id.
    /// </summary>
    private bool RouletteProductPredicate(IAPProduct iapProduct)
    {
        if (iapProduct.Type != IAPProductType.SecretProduct)
            return false;
        var rsReward = iapProduct.RewardsList.GetRewardByType<RouletteSpinReward>();
        return rsReward != null && Id.Equals(rsReward.RouletteId);
    }

    #endregion
}
