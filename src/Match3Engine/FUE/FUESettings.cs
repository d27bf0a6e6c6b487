/*
 * Holds first-time-experience items and returns the first whose condition list has an entry
 * matching level, match-3 type and key exactly. Returns null when none match.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Match3Engine.FUE
{
    [CreateAssetMenu(menuName = "FUE/FUESettings")]
    public class FUESettings : ScriptableObject
    {
        public bool disableFUE;
        [HideInInspector]
        public List<FUEItem> settings = new List<FUEItem>();

        public FUEItem GetFUE(int level, Match3Type match3Type, string match3Key)
        {
            return settings.Find(x => x.conditions.Find(y => y.match3Level == level && y.match3Type == match3Type && y.match3TypeKey == match3Key) != null);
        }
    }
}
