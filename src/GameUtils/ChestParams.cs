/*
 * Data holder bundling a roulette, its chosen sector, the reward source, a gross amount and the
 * spins used.
 */
using UnityEngine;

namespace GameUtils
{
    public class ChestParams
    {
        public Roulette roulette;
        public RewardSourceType sourceType;
        public float gross;
        public RouletteSector sector;
        public int spinsUsed;
    }
}
