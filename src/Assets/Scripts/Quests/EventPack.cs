/*
 * Holds the quests of one side event read from XML, gated by an unlock quest. ReadXml builds the
 * pack and links its quests and groups. Update forwards to the quests only while
 * IsEventPackUnlocked holds, and that is checked on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// The quests of a side event. It unlocks once the quest named by its "unlock" attribute is
    /// complete, or at once without one.
    /// </summary>
    public class EventPack
    {
        public string Id;
        public string UnlockQuest;
        public Dictionary<string, Quest> EventPackQuests = new Dictionary<string, Quest>();
        public Dictionary<string, QuestGroup> QuestGroups = new Dictionary<string, QuestGroup>();

        /// <summary>
        /// Returns null for a pack without an id.
        /// </summary>
        public static EventPack ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            var pack = new EventPack { Id = reader.GetAttribute("id"), UnlockQuest = reader.GetAttribute("unlock") };
            if (string.IsNullOrEmpty(pack.Id))
                return null;
            // The reader itself is read onward, not a subtree, so every later quest element in it
            // joins this pack.
            while (reader.ReadToFollowing("quest"))
            {
                var quest = Quest.ReadXml(reader, true);
                quest.ParentEventPack = pack;
                // Add throws on a duplicate quest id within the pack.
                pack.EventPackQuests.Add(quest.Id, quest);
                quest.AddToGroup(pack.QuestGroups);
            }
            return pack;
        }

        public bool IsEventPackUnlocked()
        {
            return string.IsNullOrEmpty(UnlockQuest) || QuestSystem.Instance.IsQuestCompleted(UnlockQuest);
        }

        public List<QuestGroup> GetQuestGroupsList()
        {
            return QuestGroups.Values.ToList();
        }

        public List<QuestGroup> GetAvailableQuestGroups()
        {
            return QuestGroups.Values.Where(x => x.GetAvalailableQuest() != null).ToList();
        }

        /// <summary>
        /// Runs whether or not the pack is unlocked; only Update checks the unlock.
        /// </summary>
        public void RunZeroQuests()
        {
            Quest.RunZeroQuests(EventPackQuests.Values);
        }

        public void Update()
        {
            if (!IsEventPackUnlocked())
                return;
            foreach (var quest in EventPackQuests.Values)
                quest.Update();
        }
    }
}
