/*
 * Holds one day of quests read from XML and answers progress queries about them. ReadXml builds
 * the day and links each quest back to it and into its group. The query methods filter the Quests
 * map by state, and Update and RunZeroQuests pass the work on to the quests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// One day of a chapter: its quests, in document order, and their groups.
    /// </summary>
    public class Day
    {
        public int Id;
        public Chapter ParentChapter;
        public Dictionary<string, Quest> Quests = new Dictionary<string, Quest>();
        public Dictionary<string, QuestGroup> QuestGroups = new Dictionary<string, QuestGroup>();

        public static Day ReadXml(XmlReader reader, Chapter chapter)
        {
            // int.Parse throws if the id attribute is missing or not a number.
            var day = new Day { Id = int.Parse(reader.GetAttribute("id")), ParentChapter = chapter };
            // Reading a subtree stops at the end of this day's element, so quests of later days
            // are not taken.
            var sub = reader.ReadSubtree();
            while (sub.ReadToFollowing("quest"))
            {
                var quest = Quest.ReadXml(sub, false);
                quest.ParentDay = day;
                // Add throws on a duplicate quest id within one day.
                day.Quests.Add(quest.Id, quest);
                quest.AddToGroup(day.QuestGroups);
            }
            return day;
        }

        public bool IsAllQuestsCompleted()
        {
            // True for a day with no quests, since All holds on an empty set.
            return Quests.Values.All(x => x.Status == Quest.State.Complete);
        }

        public List<Quest> GetAvailableQuests()
        {
            return Quests.Values.Where(x => x.Status == Quest.State.Available).ToList();
        }

        public List<QuestGroup> GetAvailableQuestGroups()
        {
            return QuestGroups.Values.Where(x => x.GetAvalailableQuest() != null).ToList();
        }

        public List<QuestGroup> GetCompletedQuestGroups()
        {
            return QuestGroups.Values.Where(x => x.GroupIsCompleted()).ToList();
        }

        public int GetTotalQuestsCount()
        {
            return Quests.Count;
        }

        public int GetCompletedQuestsCount()
        {
            return Quests.Values.Count(x => x.Status == Quest.State.Complete);
        }

        /// <summary>
        /// Starts the available quests marked auto, one at a time: the first one found.
        /// </summary>
        public void RunZeroQuests()
        {
            Quest.RunZeroQuests(Quests.Values);
        }

        public void Update()
        {
            foreach (var quest in Quests.Values)
                quest.Update();
        }
    }
}
