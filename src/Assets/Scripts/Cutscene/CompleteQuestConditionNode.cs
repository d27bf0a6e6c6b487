/*
 * Each Update sets the node's state to whether the named quest's completion matches isComplete. It
 * reports false while the quest system is missing or uninitialized, or when no quest has that
 * name.
 */
using System;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Quest")]
    public class CompleteQuestConditionNode : ConditionNode
    {
        #region Variables

        public string QuestName;

        public bool isComplete;

        #endregion

        #region ConditionNode

        public override void Update()
        {
            if (!QuestSystem.HasInstance || !QuestSystem.Instance.IsInitialized)
            {
                _state = false;                
                return;
            }

            var quest = QuestSystem.Instance.GetQuestByName(QuestName);

            if (quest == null)
            {
                _state = false;
                return;
            }

            var complete = (quest.Status == Quest.State.Complete);
            // With isComplete false and the quest still running, the state is true.
            _state = (isComplete == complete);
        }

        #endregion
    }
}
