/*
 * Data holder for one tournament result: level, type, group, score, rank, win flag, rewards and
 * depositor flag.
 */
using M3Tournaments;
using UnityEngine;

namespace GameUtils
{
    public class TournamentResultData
    {
        public int level;
        public M3TournamentType type;
        public string groupId;
        public int score;
        public int rank;
        public bool isWinner;
        public RewardsList rewardsList;
        public bool isDepositor;
    }
}
