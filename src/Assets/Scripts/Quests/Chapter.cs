/*
 * Reads a chapter from XML: its id and optional location, then each following "day" element,
 * parsed by Day.ReadXml and keyed by its id. CurrentDayId starts at 1 and picks a day from Days.
 * When no day has that id, RunZeroQuests and Update do nothing. NextDay saves progress whether it
 * moves on a day or a chapter.
 */
using System.Collections.Generic;
using System.Xml;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// A chapter of the main story: its location and its days, numbered from 1.
    /// </summary>
    public class Chapter
    {
        public string Id;
        public int No;
        public int LocationIndex;
        public int CurrentDayId = 1;
        public Dictionary<int, Day> Days = new Dictionary<int, Day>();

        public static Chapter ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            var chapter = new Chapter { Id = reader.GetAttribute("id") };
            var location = reader.GetAttribute("location");
            // A missing or empty location leaves LocationIndex at 0; a non-numeric one makes
            // int.Parse throw.
            if (!string.IsNullOrEmpty(location))
                chapter.LocationIndex = int.Parse(location);
            while (reader.ReadToFollowing("day"))
            {
                var day = Day.ReadXml(reader, chapter);
                // A repeated day id makes Dictionary.Add throw.
                chapter.Days.Add(day.Id, day);
            }
            return chapter;
        }

        public Day GetCurrentDay()
        {
            Day day;
            return Days.TryGetValue(CurrentDayId, out day) ? day : null;
        }

        /// <summary>
        /// Moves to the next day and runs its zero quests; after the last day, to the next chapter.
        /// </summary>
        public void NextDay()
        {
            // Day ids must run without gaps: with days 1 and 3, finishing day 1 moves to the next
            // chapter.
            if (Days.ContainsKey(CurrentDayId + 1))
            {
                CurrentDayId++;
                RunZeroQuests();
            }
            else
            {
                QuestSystem.Instance.NextChapter();
            }
            QuestSystem.Instance.SaveProgress();
        }

        public void RunZeroQuests()
        {
            var day = GetCurrentDay();
            if (day != null)
                day.RunZeroQuests();
        }

        public void Update()
        {
            var day = GetCurrentDay();
            if (day != null)
                day.Update();
        }
    }
}
