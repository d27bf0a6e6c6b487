using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// One quest of the "quests" XML. Starting it plays the stages of the StageNode asset named
    /// after its id; its QuestCompletedAction completes it.
    /// </summary>
    public class Quest
    {
        public enum State
        {
            Locked,
            Available,
            Building,
            Complete,
            Started
        }

        public string Id;
        public int SaveId;
        public string GroupId;
        public State Status = State.Locked;
        public List<string> QuestsOnStart = new List<string>();
        public List<string> QuestsOnFinish = new List<string>();
        public bool EventsQuest;
        public bool AutoStart;
        public Day ParentDay;
        public EventPack ParentEventPack;
        public int PriceStars;
        public int Frendies;
        public int Currency;
        public CrossCurrency TypeCurrency;
        public int Coins;
        public int Duration;
        public int DurationTotal;
        public string TimedBuilding;
        public bool SkippedByCoins;
        public int RequiredQuests;
        public string Reward;
        public string Icon;

        private int _endTime;

        public bool CanBuy
        {
            get { return PriceStars > 0 && Frendies == 0; }
        }

        public static Quest ReadXml(XmlReader reader, bool eventsQuest)
        {
            var quest = new Quest
            {
                Id = reader.GetAttribute("id"),
                SaveId = int.Parse(reader.GetAttribute("saveid")),
                GroupId = reader.GetAttribute("group") ?? reader.GetAttribute("id"),
                EventsQuest = eventsQuest,
                AutoStart = reader.GetAttribute("auto") == "true",
                PriceStars = ReadInt(reader, "stars"),
                Frendies = ReadInt(reader, "frendies"),
                Currency = ReadInt(reader, "currency"),
                Coins = ReadInt(reader, "coins"),
                Duration = ReadInt(reader, "duration"),
                Reward = reader.GetAttribute("reward"),
                Icon = reader.GetAttribute("icon")
            };
            if (reader.GetAttribute("currencytype") != null)
                quest.TypeCurrency = (CrossCurrency)System.Enum.Parse(typeof(CrossCurrency), reader.GetAttribute("currencytype"), true);

            var sub = reader.ReadSubtree();
            sub.Read();
            while (!sub.EOF)
            {
                if (sub.NodeType == XmlNodeType.Element && sub.Name == "onstart")
                    quest.QuestsOnStart.Add(sub.ReadElementContentAsString());
                else if (sub.NodeType == XmlNodeType.Element && sub.Name == "onfinish")
                    quest.QuestsOnFinish.Add(sub.ReadElementContentAsString());
                else
                    sub.Read();
            }
            return quest;
        }

        private static int ReadInt(XmlReader reader, string name)
        {
            var value = reader.GetAttribute(name);
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }

        /// <summary>
        /// Adds the quest to its group among groups, making the group with its first quest.
        /// </summary>
        public void AddToGroup(Dictionary<string, QuestGroup> groups)
        {
            QuestGroup group;
            if (!groups.TryGetValue(GroupId, out group))
            {
                group = new QuestGroup(GroupId);
                groups.Add(GroupId, group);
            }
            group.AddQuest(this);
        }

        /// <summary>
        /// Starts the first quest left started (its stages cut short) or available and marked auto,
        /// unless a cutscene is running.
        /// </summary>
        public static void RunZeroQuests(IEnumerable<Quest> quests)
        {
            var quest = quests.FirstOrDefault(x => x.Status == State.Started || x.AutoStart && x.Status == State.Available);
            if (quest != null && !ActionManager.Instance.IsRunning)
                quest.Start(false, false, false, false);
        }

        public void MakeAvailable(bool save)
        {
            if (Status != State.Locked)
                return;
            Status = State.Available;
            if (save)
                QuestSystem.Instance.SaveProgress();
        }

        /// <summary>
        /// Plays the quest's stages. The quests of QuestsOnStart become available at once.
        /// </summary>
        public void Start(bool passImmediately, bool fromJournal, bool skippedByCoins = false, bool unlockedByFrendies = false)
        {
            SkippedByCoins = skippedByCoins;
            foreach (var id in QuestsOnStart)
            {
                var quest = QuestSystem.Instance.GetQuestByName(id);
                if (quest != null)
                    quest.MakeAvailable(false);
            }
            if (AnalyticsController.HasInstance)
                AnalyticsController.Instance.TutorialSteps.OnQuestStarted(Id);
            // One paid for in the journal is kept as started, so it plays again after a restart.
            if (fromJournal)
            {
                Status = State.Started;
                QuestSystem.Instance.SaveProgress();
            }
            ActionManager.Instance.PlayQuest(this);
        }

        /// <summary>
        /// Called by GameController.QuestCompleted once the quest's stages ran. A quest whose timed
        /// building still builds stays in Building until Complete.
        /// </summary>
        public void OnQuestCompleted()
        {
            if (!string.IsNullOrEmpty(TimedBuilding))
            {
                Status = State.Building;
                return;
            }
            Status = State.Complete;
            foreach (var id in QuestsOnFinish)
            {
                var quest = QuestSystem.Instance.GetQuestByName(id);
                if (quest != null)
                    quest.MakeAvailable(false);
            }
            QuestSystem.Instance.SaveProgress();
            // An auto quest it unlocked starts now, unless the stages still play.
            QuestSystem.Instance.RunZeroQuests();
        }

        /// <summary>
        /// Finishes the timed building (its timer ran out or was skipped) and completes the quest.
        /// </summary>
        public void Complete(bool skipped = false)
        {
            if (!string.IsNullOrEmpty(TimedBuilding))
            {
                var building = GameController.Instance.Locations.GetBuildingByName(TimedBuilding);
                TimedBuilding = null;
                if (building != null)
                {
                    building.FinishTimedBuild();
                    building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                }
            }
            _endTime = 0;
            GameController.Instance.QuestCompleted(this);
        }

        public void StartTimer()
        {
            DurationTotal = Duration;
            _endTime = DateTimeUtils.GetCurrentTime() + Duration;
            Status = State.Building;
            var building = GameController.Instance.Locations.GetBuildingByName(TimedBuilding);
            if (building != null)
                building.StartTimedBuild(this);
        }

        public int GetEndTime()
        {
            return _endTime;
        }

        public int GetRemainingTime()
        {
            return Mathf.Max(0, _endTime - DateTimeUtils.GetCurrentTime());
        }

        /// <summary>
        /// Tells the timed building that its timer ran out.
        /// </summary>
        public void Update()
        {
            if (Status != State.Building || _endTime == 0 || GetRemainingTime() > 0 || string.IsNullOrEmpty(TimedBuilding))
                return;
            _endTime = 0;
            var building = GameController.Instance.Locations.GetBuildingByName(TimedBuilding);
            if (building != null)
                building.BuildTimerTimeout();
        }

        public int GetQuestMoneyPrice()
        {
            return Coins;
        }

        /// <summary>
        /// Coins to skip the running timer: one coin a minute begun.
        /// </summary>
        public int GetSkipPrice()
        {
            return (GetRemainingTime() + 59) / 60;
        }

        public bool CanPassQuestByFrendies()
        {
            return Frendies > 0;
        }

        public BaseRewardPack GetRewardPack()
        {
            return string.IsNullOrEmpty(Reward) ? null : MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<BaseRewardPack>("settings", Reward);
        }

        public string GetQuestIconName()
        {
            return string.IsNullOrEmpty(Icon) ? Id : Icon;
        }
    }
}
