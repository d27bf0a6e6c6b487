/*
 * Picks an A/B test variant for the current user: the user id from GameServer is reduced to a
 * bucket from 0 to 99, cached, and compared with the thresholds of the scenario whose ID matches.
 * An unknown scenario or a bucket above every threshold gives variant 0.
 */
using UnityEngine;

[CreateAssetMenu(fileName = NAME,
                menuName = "Settings/ABTestController")]
public class ABTestController : ScriptableObject
{
    public const string NAME = "ABTestController";

    [System.Serializable]
    public struct Scenario
    {
        public string ID;

        [Range(-1, 99)]
        [Tooltip("-1 - disable\n0-99 - user id")]
        public int[] varians;

        /// <summary>
        /// Returns the index of the first threshold at or above the value. With thresholds {49,
        /// 99}, a bucket of 30 gives 0 and a bucket of 70 gives 1.
        /// </summary>
        public int GetVariant(int value)
        {
            for (int iterator = 0; iterator < varians.Length; iterator++)
            {
                if (value <= varians[iterator]) return iterator;
            }

            return 0;
        }
    }

    public System.Collections.Generic.List<Scenario> scenarios;

    int m_userId = -1;
    public int UserId
    {
        get
        {
            if (m_userId == -1)
            {
                long uid = 0;
                long.TryParse(GameServer.Instance.GetActualId, out uid);

                // An id that fails to parse leaves uid at 0, so the bucket is 0.
                m_userId = (int)(uid % 100);
            }

            return m_userId;
        }
    }

    public int GetVariant(string scenarioID)
    {
        int scenarioIndex = scenarios.FindIndex(x => string.Equals(x.ID, scenarioID));

        if (scenarioIndex == -1) return 0;

        return scenarios[scenarioIndex].GetVariant(UserId);
    }
}
