/*
 * Builds a fresh AnimationAction from this template's settings for a given quest. The animation is
 * one picked at random from the list, and the copy carries the same character, direction, reverse
 * and wait flags.
 */
using System.Collections.Generic;
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;

using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class AnimationRandomAction : ScActionBase
    {
        public string                CharacterName;
        public List<string>          Animations = new List<string>();
        public int                   DirectionToLook;
        public bool                  PlayInReverse;

        public override ScActionBase GetAction(Quest ParentQuest)
        {
            AnimationAction action = ScriptableObject.CreateInstance<AnimationAction>();
            action.CharacterName = CharacterName;
            if (Animations.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so three entries give index
                // 0, 1 or 2. A null or empty pick leaves Animation unset on the new action.
                var anim = Animations[Random.Range(0, Animations.Count)];
                if(!string.IsNullOrEmpty(anim))
                    action.Animation = anim;
            }
            action.DirectionToLook = DirectionToLook;
            action.PlayInReverse = PlayInReverse;
            action.DoNotWaitForFinish = DoNotWaitForFinish;
            action.ParentQuest = ParentQuest;

            return action;
        }

    }
}
