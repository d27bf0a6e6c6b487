/*
 * Groups quests under one id and answers questions about them from a list kept in insertion order.
 * It can find the first quest that is Available or Building, optionally among event quests only.
 * It also counts the quests, counts the Complete ones and checks whether every quest is Complete.
 * Quests are only ever appended; nothing here removes or reorders them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Quests
{
    public class QuestGroup
    {
        public List<Quest> _quests = new List<Quest>();

        public QuestGroup(string groupId)
        {
            GroupId = groupId;
        }

        public string GroupId { get; private set; }

        public bool IsSingleQuestGroup()
        {
            return _quests.Count == 1;
        }

        public void AddQuest(Quest quest)
        {
            _quests.Add(quest);
        }


        /// <summary>
        /// Scans in insertion order, so an earlier Building quest is returned ahead of a later
        /// Available one. Returns null when no quest qualifies, including for an empty group.
        /// </summary>
        public Quest GetAvalailableQuest()
        {
            for (int i = 0; i < _quests.Count; i++)
            {
                if (_quests[i].Status == Quest.State.Available || _quests[i].Status == Quest.State.Building)
                {
                    return _quests[i];
                }
            }

            return null;
        }

        public Quest GetAvalailableEventsQuest()
        {
            for (int i = 0; i < _quests.Count; i++)
            {
                // Same scan as GetAvalailableQuest, but quests whose EventsQuest flag is false are
                // never returned.
                if (!_quests[i].EventsQuest)
                {
                    continue;
                }

                if (_quests[i].Status == Quest.State.Available || _quests[i].Status == Quest.State.Building)
                {
                    return _quests[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the total number of quests in the group, whatever their status.
        /// </summary>
        public int GetGuestsCount()
        {
            return _quests.Count;
        }

        public int GetCompletedQuestsCount()
        {
            return _quests.Count(q => q.Status == Quest.State.Complete);
        }

        /// <summary>
        /// An empty group counts as completed, because 0 equals 0.
        /// </summary>
        public bool GroupIsCompleted()
        {
            return _quests.Count == _quests.Count(q => q.Status == Quest.State.Complete);
        }
    }
}
