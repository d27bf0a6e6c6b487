/*
 * Tutorial node that pairs each level condition with a mechanic by list position and returns the
 * mechanic whose condition matches the given type, key and level.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    public class FUEItem : Node
    {
        public string key;
        public List<FUEMechanic> mechanic = new List<FUEMechanic>();
        public List<LevelCondition> conditions = new List<LevelCondition>();

        public FUEMechanic GetMechanic(Match3Type match3Type, string match3Key, int level)
        {
            var condition = conditions.Find(x => x.match3Type == match3Type && x.match3TypeKey == match3Key && x.match3Level == level);
            var conditionIndex = conditions.IndexOf(condition);
            // The mechanic and conditions lists are parallel, so their orders must stay aligned.
            return mechanic[conditionIndex];
        }
    }
}
