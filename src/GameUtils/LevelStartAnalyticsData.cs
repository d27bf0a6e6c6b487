/*
 * Analytics data captured when a level starts: level version, challenge id and resets, match-3
 * type and per-booster usage counts.
 */
using System.Collections.Generic;
using System.Linq;
namespace GameUtils {
    public class LevelStartAnalyticsData {
        public int levelVersion;
        public string challengeId = null;
        public int challengeResets;
        public Dictionary<BoosterType, int> boostUsage;
        public Match3Engine.Match3Type match3Type;
        /// <summary>
        /// Adds the counts of only the four listed booster types; boostUsage must be set, and types
        /// missing from it add nothing.
        /// </summary>
        public int BoostUsageBeforeLevel() {
            return boostUsage.Where(x => x.Key == BoosterType.DoubleIcecream || x
                .Key == BoosterType.ColorBomb || x.Key == BoosterType.TripleAndDouble || x.Key == BoosterType.IcecreamBox).Sum(x => x.Value);
        }
        public bool IsChallengeLevel() {
            return false;
        }
    }
}
