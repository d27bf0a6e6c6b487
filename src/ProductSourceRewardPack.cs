/*
 * Reward pack asset that lists product sources with amounts, and each source turns its amount into
 * a reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ProductSourceRewardPack")]
public class ProductSourceRewardPack : BaseRewardPack
{
    [SerializeField] private ProductSourceData[] _productSources;

    [Serializable]
    public class ProductSourceData
    {
        public int amount;
        public ProductSource source;
    }
    
    public override IEnumerable<BaseReward> GetRewards()
    {
        // Yields a new reward per entry, in array order, each time the sequence is enumerated.
        for (var i = 0; i < _productSources.Length; i++)
        {
            var productSource = _productSources[i];
            yield return productSource.source.GetBaseReward(productSource.amount);
        }
    }

    public IEnumerable<ProductSourceData> GetProductSources()
    {
        // Returns the serialized array itself, not a copy.
        return _productSources;
    }
}
