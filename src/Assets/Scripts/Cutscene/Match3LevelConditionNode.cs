/*
 * Condition node that compares the default match-3 mode's current level with a set level. Each
 * Update rereads the level from GameController and stores the result in _state.
 */
using System;
using Assets.Scripts.Core.Types;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Match3")]
    public class Match3LevelConditionNode : ConditionNode
    {
        /// <summary>
        /// Threshold that the current level is compared against.
        /// </summary>
        public int level;
        public CompareType CompareType;

        public override void Update()
        {
            // With level 5 and a current level of 7, Equal gives false, GreaterOrEqual gives true
            // and Less gives false. Any other CompareType throws.
            switch (CompareType)
            {
                case CompareType.Equal:
                    _state = MonoSingleton<GameController>.Instance.Match3ManagerGetter
                                 .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level() == level;
                    break;
                case CompareType.GreaterOrEqual:
                    _state = MonoSingleton<GameController>.Instance.Match3ManagerGetter
                                 .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level() >= level;
                    break;
                case CompareType.Less:
                    _state = MonoSingleton<GameController>.Instance.Match3ManagerGetter
                                 .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level() < level;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
