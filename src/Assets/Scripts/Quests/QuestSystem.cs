/*
 * Loads the quest definitions from the "quests" settings XML into chapters and event packs. It
 * then flattens them into lookup tables by quest id, group id and save id, and marks quests with
 * no prerequisites as available. Initialize must run first: it allocates the tables, calls
 * ReadXml, applies saved progress if storage is ready, and snapshots the event packs that Update
 * ticks. The current chapter is tracked by id. NextChapter and RunZeroQuests move play forward,
 * and the dependency methods derive quest availability from each quest's QuestsOnStart and
 * QuestsOnFinish lists.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// A single shared instance holds all loaded quest data, so any changes to these tables are
    /// seen by every caller.
    /// </summary>
    public class QuestSystem : MonoSingleton<QuestSystem>
    {
        /// <summary>
        /// Keyed by chapter id. Each chapter's No is its 1-based position in the XML, and
        /// NextChapter relies on that numbering.
        /// </summary>
        public Dictionary<string, Chapter> Chapters = new Dictionary<string, Chapter>();
        public Dictionary<string, EventPack> EventPacks = new Dictionary<string, EventPack>();

        /// <summary>
        /// Null until Initialize runs, and IsInitialized depends on that.
        /// </summary>
        public Dictionary<string, Quest> AllQuests;
        public Dictionary<string, QuestGroup> AllQuestGroups;
        /// <summary>
        /// Maps each quest's SaveId to its quest; it is rebuilt by CollectAllQuests.
        /// </summary>
        public Dictionary<int, Quest> QuestMapper;
        public string CurrentChaperId;
        public int MaxLocationIndex { get; private set; }

        /// <summary>
        /// Becomes true as soon as Initialize allocates the tables, even if ReadXml then finds no
        /// chapters.
        /// </summary>
        public bool IsInitialized { get { return AllQuests != null; } }

        /// <summary>
        /// Left empty, so nothing is loaded until a caller invokes Initialize.
        /// </summary>
        protected override void Init()
        {
        }

        public void Initialize()
        {
            // Fresh dictionaries make repeated calls start clean; without them, the Add calls in
            // ReadXml would throw on keys already present.
            Chapters = new Dictionary<string, Chapter>();
            EventPacks = new Dictionary<string, EventPack>();
            AllQuests = new Dictionary<string, Quest>();
            AllQuestGroups = new Dictionary<string, QuestGroup>();
            QuestMapper = new Dictionary<int, Quest>();

            ReadXml();

            // Saved progress is applied only after ReadXml has built the quest tables, and is
            // skipped if storage is not ready yet.
            if (StorageController.Instance.isReady)
            {
                StorageController.Instance.ApplyQuestProgress();
            }
            // A fixed array of every loaded pack, which Update walks so it avoids enumerating the
            // dictionary on every call.
            eventPacksUnlockedNow = EventPacks.Values.ToArray();

            var window = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            var iconContainer = window.iconsContainer;
            iconContainer.UpdateInteriorIcons(false);
        }

        /// <summary>
        /// Starts the zero quests, then advances the day if the current day is already finished.
        /// </summary>
        public void TryRunZeroQuests()
        {
            RunZeroQuests();
            CheckForNextDay();
        }

        /// <summary>
        /// Does nothing when no ActionManager instance exists.
        /// </summary>
        public void ApplyFixes()
        {
            if (ActionManager.Instance != null)
            {
                ActionManager.Instance.ApplyFixes();
            }
        }

        #region Reading XML

        /// <summary>
        /// Returns false when the asset is missing or holds no chapters. In the second case the
        /// lookup tables stay empty and CurrentChaperId is left unchanged.
        /// </summary>
        public bool ReadXml()
        {
            TextAsset textAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "quests");

            if (!textAsset)
            {
                Debug.Log("Problem loading XML");
                return false;
            }
            
            // Chapters are numbered from 1 in the order they appear in the document.
            int chapterNo = 1;
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlReader reader = XmlReader.Create(stream);
            // Positions the reader on the root element; the loop below then visits its
            // descendants.
            reader.MoveToContent();
            while (reader.Read()) // Read the XML file
            {
                if (reader.NodeType != XmlNodeType.Element) // Start at the XML element nodes
                    continue;

                switch (reader.Name) // Switch based on the element
                {
                    case "mainstory":
                        XmlReader chapters = reader.ReadSubtree();
                        while (chapters.ReadToFollowing("chapter")) // Find every "chapter" element
                        {
                            if (chapters.NodeType == XmlNodeType.Element && chapters.Name == "chapter")
                            {
                                Chapter chapter = Chapter.ReadXml(chapters.ReadSubtree());
                                chapter.No = chapterNo;
                                // A duplicate chapter id makes Add throw.
                                Chapters.Add(chapter.Id, chapter);
                                chapterNo++;
                            }
                        }
                        break;

                    case "events":
                        XmlReader eventpacks = reader.ReadSubtree();
                        while (eventpacks.ReadToFollowing("eventpack")) // Find every "eventpack" element
                        {
                            if (eventpacks.NodeType == XmlNodeType.Element && eventpacks.Name == "eventpack")
                            {
                                EventPack ep = EventPack.ReadXml(eventpacks.ReadSubtree());
                                // Packs for which EventPack.ReadXml returns null are left out.
                                if (ep != null)
                                    EventPacks.Add(ep.Id, ep);
                            }
                        }
                        break;
                }
            }

            if (Chapters.Count > 0)
            {
                // The dictionary's first entry becomes the starting chapter.
                CurrentChaperId = Chapters.First().Key;

                // Order matters here: the quests must be collected before UpdateQuestsRelations
                // counts references between them.
                CollectAllQuests();
                CollectAllQuestGroups();
                UpdateQuestsRelations();

                // The highest LocationIndex among all chapters.
                MaxLocationIndex = Chapters.Values.Max(x => x.LocationIndex);

                return true;
            }

            return false;
        }


        #endregion

        #region Save and Load

        public void SaveProgress()
        {
            StorageController.Instance.SaveAll(false);
        }

        #endregion

        #region EventPacks related logic

        /// <summary>
        /// Returns a new list holding every loaded pack, whether locked or not.
        /// </summary>
        public List<EventPack> GetCurrentEventPacks()
        {
            List<EventPack> packs = new List<EventPack>();
            foreach (var eventpack in EventPacks)
            {
                packs.Add(eventpack.Value);
            }

            return packs;
        }

        public List<EventPack> GetUnlokedEventPacks()
        {
            List<EventPack> packs = new List<EventPack>();
            foreach (var eventpack in EventPacks)
            {
                if (eventpack.Value.IsEventPackUnlocked())
                    packs.Add(eventpack.Value);
            }

            return packs;
        }

        /// <summary>
        /// Counts quest groups, not individual quests. For example, unlocked packs with 3 and 2
        /// groups give 5.
        /// </summary>
        public int GetUnlockedEventPackQuestsCount()
        {
            int counter = 0;
            List<EventPack> packs = GetUnlokedEventPacks();
            for (int i = 0; i < packs.Count; i++)
            {
                List<QuestGroup> qgList = packs[i].GetQuestGroupsList();
                for (int j = 0; j < qgList.Count; j++)
                {
                    counter++;
                }
            }

            return counter;
        }

        /// <summary>
        /// Same walk as above, but counts only groups where GroupIsCompleted is true.
        /// </summary>
        public int GetUnlockedEventPackCompletedQuestsCount()
        {
            int counter = 0;
            List<EventPack> packs = GetUnlokedEventPacks();
            for (int i = 0; i < packs.Count; i++)
            {
                List<QuestGroup> qgList = packs[i].GetQuestGroupsList();
                for (int j = 0; j < qgList.Count; j++)
                {
                    if (qgList[j].GroupIsCompleted())
                        counter++;
                }
            }

            return counter;
        }

        #endregion

        #region Main Story Quests related logic

        /// <summary>
        /// Returns null when CurrentChaperId is not a known chapter id.
        /// </summary>
        public Chapter GetCurrentChapter()
        {
            if (Chapters.ContainsKey(CurrentChaperId))
            {
                return Chapters[CurrentChaperId];
            }

            return null;
        }

        /// <summary>
        /// Reports the current location as completed using index No - 1 (chapter 1 gives 0), then
        /// scans for the chapter numbered No + 1. It returns false on the last chapter, but the
        /// completion has already been reported by then.
        /// </summary>
        public bool NextChapter()
        {
            int currentNo = 0;
            if (Chapters.ContainsKey(CurrentChaperId))
            {
                currentNo = Chapters[CurrentChaperId].No;

                SocialServices.OnLocationCompleted(currentNo - 1);

                foreach (var chapter in Chapters)
                {
                    if (chapter.Value.No == currentNo + 1)
                    {
                        Debug.Log("Next chapter is " + chapter.Key);
                        // The id is switched before RunZeroQuests so that Run picks up the new
                        // chapter, even if Run is deferred until a dialog closes.
                        CurrentChaperId = chapter.Key;
                        RunZeroQuests();

                        GameController.Instance.OnChapterSwitch();

                        if (AnalyticsController.HasInstance)
                        {
                            AnalyticsController.Instance.TrackLocationUnlocked(CurrentChaperId);
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Main Story Quests related logic

        #region General Methods

        /// <summary>
        /// Requires the dictionaries allocated by Initialize. Quest ids must be unique across all
        /// chapters, days and packs, and SaveIds must be unique too, or Add and ToDictionary throw.
        /// </summary>
        public void CollectAllQuests()
        {
            foreach (var chapter in Chapters)
            {
                foreach (var day in chapter.Value.Days)
                {
                    foreach (var quest in day.Value.Quests)
                    {
                        AllQuests.Add(quest.Key, quest.Value);
                    }
                }
            }

            foreach (var ep in EventPacks)
            {
                foreach (var quest in ep.Value.EventPackQuests)
                {
                    AllQuests.Add(quest.Key, quest.Value);
                }
            }

            QuestMapper = AllQuests.Values.ToDictionary(x => x.SaveId);
        }

        /// <summary>
        /// Same walk as CollectAllQuests, but over quest groups. A duplicate group key throws.
        /// </summary>
        public void CollectAllQuestGroups()
        {
            foreach (var chapter in Chapters)
            {
                foreach (var day in chapter.Value.Days)
                {
                    foreach (var questGroup in day.Value.QuestGroups)
                    {
                        AllQuestGroups.Add(questGroup.Key, questGroup.Value);
                    }
                }
            }

            foreach (var ep in EventPacks)
            {
                foreach (var questGroup in ep.Value.QuestGroups)
                {
                    AllQuestGroups.Add(questGroup.Key, questGroup.Value);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown save id.
        /// </summary>
        public Quest GetQuestBySaveId(int id)
        {
            Quest result;
            return QuestMapper.TryGetValue(id, out result) ? result : null;
        }

        /// <summary>
        /// Returns null for an unknown quest id.
        /// </summary>
        public Quest GetQuestByName(string name)
        {
            Quest result;
            return AllQuests.TryGetValue(name, out result) ? result : null;
        }

        /// <summary>
        /// Returns the first quest id that contains namePart, ignoring case. Which match wins
        /// follows the dictionary's enumeration order. An empty namePart matches the first quest.
        /// </summary>
        public string GetQuestFullNameByPart(string namePart)
        {
            foreach (var quest in AllQuests)
            {
                if (quest.Value.Id.IndexOf(namePart, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return quest.Value.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans every group and compares GroupId rather than the dictionary key, so it returns the
        /// first group with that GroupId.
        /// </summary>
        public QuestGroup GetQuestGroupByGroupId(string groupId)
        {
            foreach (var qg in AllQuestGroups)
            {
                if (qg.Value.GroupId == groupId)
                    return qg.Value;
            }

            return null;
        }

        /// <summary>
        /// If a dialog is open, Run is deferred until that dialog's OnClose fires, so new quests do
        /// not start underneath it. Otherwise Run happens at once.
        /// </summary>
        public void RunZeroQuests()
        {
            var lastDialog = ManagerLocator.Get<IDialogManager>().GetLastDialog();

            if (lastDialog)
            {
                lastDialog.OnClose += (x) =>
                {
                    Run();
                };
            }
            else
            {
                Run();
            }
        }

        /// <summary>
        /// Runs the zero quests of the current chapter first, then those of each unlocked event
        /// pack.
        /// </summary>
        private void Run()
        {
            Chapter chapter = GetCurrentChapter();
            if (chapter != null)
            {
                chapter.RunZeroQuests();
            }
            List<EventPack> packs = GetUnlokedEventPacks();
            foreach (var pack in packs)
            {
                pack.RunZeroQuests();
            }
        }

        /// <summary>
        /// Assumes there is a current chapter with a current day. It advances at most one day per
        /// call.
        /// </summary>
        public void CheckForNextDay()
        {
            Chapter chapter = GetCurrentChapter();
            Day day = chapter.GetCurrentDay();
            if (day.IsAllQuestsCompleted())
            {
                chapter.NextDay();
            }
        }

        /// <summary>
        /// Returns the first available quest of the current day, or null when the day has none.
        /// </summary>
        public Quest GetAnyAvailableQuest()
        {
            // get the 1st available quest of current day
            Chapter chapter = GetCurrentChapter();
            Day day = chapter.GetCurrentDay();
            List<Quest> availableQuests = day.GetAvailableQuests();
            return availableQuests.Count > 0 ? availableQuests.First() : null;
        }

        #endregion

        #region Chapters updating

        /// <summary>
        /// Ticks the current chapter and then every pack in the snapshot. Before Initialize has
        /// run, the packs are skipped.
        /// </summary>
        public void Update()
        {
            Chapter current = GetCurrentChapter();
            if (current != null)
            {
                current.Update();
            }

            if (eventPacksUnlockedNow == null)
                return;

            for (int i = 0; i < eventPacksUnlockedNow.Length; i++)
            {
                eventPacksUnlockedNow[i].Update();
            }
        }

        #endregion

        #region Updating Quests Dependencies

        /// <summary>
        /// For each completed quest, every quest it names in QuestsOnStart or QuestsOnFinish is
        /// made available. Names that match no quest are ignored.
        /// </summary>
        public void UpdateQuestDependencies()
        {
            foreach (var quest in AllQuests.Values)
            {
                if (quest.Status != Quest.State.Complete) continue;

                for (int i = 0; i < quest.QuestsOnStart.Count; i++)
                {
                    Quest q = GetQuestByName(quest.QuestsOnStart[i]);
                    if (q != null)
                        q.MakeAvailable(false);
                }
                for (int i = 0; i < quest.QuestsOnFinish.Count; i++)
                {
                    Quest q = GetQuestByName(quest.QuestsOnFinish[i]);
                    if (q != null)
                        q.MakeAvailable(false);
                }
            }
        }

        /// <summary>
        /// Counts how many references each quest receives from other quests' start and finish
        /// lists, then marks quests with a count of zero as Available, overwriting any earlier
        /// status. For example, if A lists B on start and C lists B on finish, B ends with 2, while
        /// A and C, unreferenced, become Available.
        /// </summary>
        public void UpdateQuestsRelations()
        {
            foreach (KeyValuePair<string, Quest> pair in AllQuests)
            {
                // The counts are reset first, so that running this again does not add to old
                // totals.
                pair.Value.RequiredQuests = 0;
            }

            foreach (KeyValuePair<string, Quest> pair in AllQuests)
            {
                Quest quest = pair.Value;
                if (quest.QuestsOnStart.Count > 0)
                {
                    foreach (var q in quest.QuestsOnStart)
                    {
                        if (AllQuests.ContainsKey(q))
                        {
                            AllQuests[q].RequiredQuests++;
                        }
                    }
                }

                if (quest.QuestsOnFinish.Count > 0)
                {
                    foreach (var q in quest.QuestsOnFinish)
                    {
                        if (AllQuests.ContainsKey(q))
                        {
                            AllQuests[q].RequiredQuests++;
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, Quest> pair in AllQuests)
            {
                if (pair.Value.RequiredQuests == 0)
                {
                    pair.Value.Status = Quest.State.Available;
                }
            }
        }

        /// <summary>
        /// Returns false for unknown ids as well as for quests that are not complete.
        /// </summary>
        public bool IsQuestCompleted(string questId)
        {
            Quest q = GetQuestByName(questId);
            if (q != null && q.Status == Quest.State.Complete)
                return true;

            return false;
        }

        #endregion

        #region Local Variables

        /// <summary>
        /// Null until Initialize, which is why Update checks it.
        /// </summary>
        private EventPack[] eventPacksUnlockedNow;

        #endregion
    }
}
