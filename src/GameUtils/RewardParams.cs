/*
 * Data holder describing a granted reward: its id, category, source ids and amount.
 */
using UnityEngine;
namespace GameUtils
{
    public class RewardParams
    {
        public string rewardId;
        public string category;
        public string sourceTypeId;
        public string levelSourceTypeId;
        public int amount;
    }
}
