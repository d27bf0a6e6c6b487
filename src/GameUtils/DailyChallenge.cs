/*
 * Models one daily challenge: its config asset, level range, time window and state. Per-player
 * progress lives in a history item in StorageController, looked up by Id. Progress reads go
 * through ChallengeProgress, which may be null, while GetOrCreateChallengeProgress adds an item
 * first, so several getters create history as a side effect. GetAvailability runs the level,
 * quest, building, expiry, completion and reward checks in that order, and AddCurrentUnlockCount
 * advances progress after each won level and reports it to analytics.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using System;
using System.Linq;
using System.Collections.Generic;

namespace GameUtils
{
    public class DailyChallenge
    {
        public DailyChallengeSO DCSO;
        public string Id { get; set; }
        public DailyChallengeType Type { get; set; }
        public int MinMatch3Level { get; set; }
        public int MaxMatch3Level { get; set; }
        public bool IsReplayable { get; set; }

        public int StartTime { get; set; }
        public int EndTime { get; set; }

        public bool Expired { get; set; }

        /// <summary>
        /// Reading never creates history and reports None when there is none; writing creates the
        /// history item first, so the state is always stored.
        /// </summary>
        public DailyChallengeState CurrentState
        {
            get
            {
                DailyChallengeHistoryItem historyItem = ChallengeProgress;
                return historyItem == null ? DailyChallengeState.None : historyItem.CurrentState;
            }
            set
            {
                DailyChallengeHistoryItem historyItem = GetOrCreateChallengeProgress();
                historyItem.CurrentState = value;
            }
        }

        /// <summary>
        /// Stores the count only when history already exists. A move from 0 to 1 reports the
        /// challenge as started, together with the default match-3 level.
        /// </summary>
        public void SetCurrentMatch3UnLockCount(int count)
        {
            if (ChallengeProgress != null)
            {
                if (ChallengeProgress.M3Index == 0 && count == 1)
                {
                    MonoSingleton<AnalyticsController>.Instance.TrackChallengeStarted(this,
                        MonoSingleton<GameController>.Instance.Match3ManagerGetter
                            .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level());
                }
                ChallengeProgress.M3Index = count;
            }
        }

        /// <summary>
        /// Creates the history item if needed, so this call alone records the challenge in storage.
        /// </summary>
        public int GetCurrentMatch3UnlockCount()
        {
            DailyChallengeHistoryItem historyItem = GetOrCreateChallengeProgress();
            return historyItem == null ? 0 : historyItem.M3Index;
        }

        /// <summary>
        /// For Normal challenges, a stored end time older than the configured one marks a new
        /// period and resets the state to None. Expiry needs a positive EndTime that is not after
        /// now: EndTime 500 with current time 500 is expired, and EndTime 0 never expires.
        /// </summary>
        public void RecalculateExpired()
        {
            if (Type == DailyChallengeType.Normal)
            {
                DailyChallengeHistoryItem historyItem = GetOrCreateChallengeProgress();
                // for normal DC, check current end time and jump to next
                if (historyItem.EndTime < EndTime)
                {
                    historyItem.EndTime = EndTime;
                    historyItem.CurrentState = DailyChallengeState.None;
                }
            }

            Expired = EndTime > 0 && !(EndTime > DateTimeUtils.GetCurrentTime());
        }

        public bool IsTimedOffer()
        {
            return EndTime > 0;
        }

        /// <summary>
        /// Requires existing history; unlike GetOrCreateChallengeProgress, it does not add an item.
        /// </summary>
        public void SaveEndTime()
        {
            ChallengeProgress.EndTime = EndTime;
        }

        /// <summary>
        /// With remaining set, already unlocked levels are skipped: five levels and an unlock count
        /// of 2 give the three ids at indices 2 to 4. The unlock count must not exceed the level
        /// count, or the array size turns negative.
        /// </summary>
        public int[] GetMatch3Levels(bool remaining = false)
        {
            int startLevelIndex = 0;
            if (remaining)
                startLevelIndex = GetCurrentMatch3UnlockCount();

            int[] levels = new int[DCSO.levels.Length - startLevelIndex];
            for (int i = startLevelIndex; i < DCSO.levels.Length; i++)
            {
                int temp = Convert.ToInt32(DCSO.levels[i]);
                levels[i - startLevelIndex] = temp;
            }

            return levels;
        }

        public int Match3LevelListLength()
        {
            if (DCSO.levels == null)
            {
                return 0;
            }
            return DCSO.levels.Length;
        }

        public bool IsAvailable()
        {
            return GetAvailability() == DailyChallengeAvailabilty.Available;
        }

        /// <summary>
        /// The first failing check decides the result, so a challenge that is both expired and
        /// below the level range reports InsufficientM3Level.
        /// </summary>
        public DailyChallengeAvailabilty GetAvailability()
        {
            if (!CheckMatch3Level())
            {
                return DailyChallengeAvailabilty.InsufficientM3Level;
            }

            if (!CheckQuestCompleted())
            {
                return DailyChallengeAvailabilty.QuestConditionNotFulfilled;
            }

            if (!CheckBuildingRepaired())
            {
                return DailyChallengeAvailabilty.BuildingAvailable;
            }

            if (Expired)
            {
                return DailyChallengeAvailabilty.Expired;
            }

            if (CurrentState == DailyChallengeState.Completed)
            {
                return DailyChallengeAvailabilty.Completed;
            }

            if (!CheckReward())
            {
                return DailyChallengeAvailabilty.RewardNotAvailable;
            }

            return DailyChallengeAvailabilty.Available;
        }

        /// <summary>
        /// Reports the level just won, at index prev, before advancing, so prev must be below the
        /// level count. In a non-production debug build with forced finish, the count jumps to the
        /// full level count and the level loader's sequence moves to its end. Only Holiday
        /// challenges are marked Completed here once all levels are unlocked.
        /// </summary>
        public void AddCurrentUnlockCount()
        {
            int prev = GetCurrentMatch3UnlockCount();

            MonoSingleton<AnalyticsController>.Instance.TrackChallangeLevelCompleted(DCSO.levels[prev], prev);

            int current = prev + 1;

            GeneralSettings gs = ResourceManager.GetGeneralSettings();
            if (gs.environment != GeneralSettings.Environment.Production && gs.m3ForceFinishDC && gs.DebugMode)
            {
                current = this.Match3LevelListLength();
                MonoSingleton<Match3Engine.LevelLoadController>.Instance.CurrSequenceNum =
                    MonoSingleton<Match3Engine.LevelLoadController>.Instance.CurrSequenceLength;
            }

            // History exists at this point because GetCurrentMatch3UnlockCount above created it,
            // so the store is not skipped.
            SetCurrentMatch3UnLockCount(current);

            if (GetCurrentMatch3UnlockCount() >= Match3LevelListLength() && Type == DailyChallengeType.Holiday)
            {
                CurrentState = DailyChallengeState.Completed;
            }

            if (gs.DebugMode)
            {
                UnityEngine.Debug.LogFormat("AddCurrentUnlockCount- CurrentMatch3UnLockCount: {0}", current);
            }
        }

        /// <summary>
        /// Goes negative after EndTime, and also for untimed challenges whose EndTime is 0.
        /// </summary>
        public int GetSecondsLeft()
        {
            return (EndTime - DateTimeUtils.GetCurrentTime());
        }

        /// <summary>
        /// Returns true only on the call that sees the change to expired; once Expired is set, it
        /// returns false without rechecking.
        /// </summary>
        public bool CheckExpiredNow()
        {
            if (!Expired)
            {
                RecalculateExpired();
                return Expired;
            }

            return false;
        }

        public bool IsLastLevel(int levelId)
        {
            return GetLevelIndex(levelId) == (DCSO.levels.Length - 1);
        }

        /// <summary>
        /// Compares each entry with levelId.ToString(), so entries must hold the same decimal text.
        /// The first match wins, and -1 means not found.
        /// </summary>
        public int GetLevelIndex(int levelId)
        {
            string strLevelId = levelId.ToString();
            for (int i = 0; i < DCSO.levels.Length; i++)
            {
                if (strLevelId.Equals(DCSO.levels[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Looks up history by Id on every access, without caching or creating it; null means the
        /// player has no progress for this challenge.
        /// </summary>
        private DailyChallengeHistoryItem ChallengeProgress
        {
            get { return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.DCHistory.GetItemById(Id); }
        }

        /// <summary>
        /// When no item exists, adds a fresh history item that carries the current EndTime, then
        /// reads it back from storage.
        /// </summary>
        public DailyChallengeHistoryItem GetOrCreateChallengeProgress()
        {
            if (ChallengeProgress == null)
                MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.DCHistory
                    .AddDailyChallengehistoryItem(Id, Type, 0, 0, EndTime);
            return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.DCHistory.GetItemById(Id);
        }

        public bool CheckReward()
        {
            return DCSO.rewards != null && DCSO.rewards.Count > 0;
        }

        /// <summary>
        /// Returns null, not an empty list, when the challenge has no rewards.
        /// </summary>
        public List<int> GetRewardLevels()
        {
            List<int> levels = new List<int>();
            if (CheckReward())
            {
                for (int i = 0; i < DCSO.rewards.Count; i++)
                {
                    levels.Add(DCSO.rewards[i].levelCount);
                }

                return levels;
            }

            return null;
        }

        /// <summary>
        /// Picks the reward entry whose levelCount equals levelNum, drops rewards whose requirement
        /// says they cannot come from a daily challenge, and draws one of the rest at random by
        /// weight. Rewards with no requirement are always kept; when nothing is left, the default
        /// value is returned.
        /// </summary>
        public ChallengeRewardData GetRewardByLevelNumber(int levelNum)
        {
            RewardDataChallange rewardData = DCSO.rewards.FirstOrDefault(x => x.levelCount == levelNum);

            if (rewardData.rewards != null && rewardData.rewards.Count > 0)
            {
                var weightedCollection = new WeightedCollection<ChallengeRewardData>();

                for (int i = 0; i < rewardData.rewards.Count; i++)
                {
                    var reward = rewardData.rewards[i];

                    var temp = reward.GetRequirement();

                    if (temp != null && !temp.IsReceivableFromDCh())
                        continue;
                    
                    weightedCollection.Collection.Add(rewardData.rewards[i]);
                }
                
                if(weightedCollection.Collection.Count > 0)
                    return weightedCollection.GetRandomWeightedItem();
            }

            return default(ChallengeRewardData);
        }

        /// <summary>
        /// A bound of 0 disables that side: Min 10 and Max 0 accept level 12, while Min 10 and Max
        /// 11 reject it.
        /// </summary>
        private bool CheckMatch3Level()
        {
            int currentLevel =  MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Match3Level;
            return (MinMatch3Level == 0 || currentLevel >= MinMatch3Level) && (MaxMatch3Level == 0 || currentLevel <= MaxMatch3Level);
        }

        /// <summary>
        /// An empty quest id passes at once; otherwise the named quest must exist and have Complete
        /// status.
        /// </summary>
        private bool CheckQuestCompleted()
        {
            if (System.String.Empty.Equals(DCSO.completedQuestId))
                return true;

            Quest quest = MonoSingleton<QuestSystem>.Instance.GetQuestByName(DCSO.completedQuestId);

            if (quest == null || quest.Status != Quest.State.Complete)
                return false;
            
            return true;
        }

        /// <summary>
        /// Follows the same pattern as the quest check: an empty building id passes, otherwise the
        /// building must exist and be built.
        /// </summary>
        private bool CheckBuildingRepaired()
        {
            if (System.String.Empty.Equals(DCSO.needfullBuildingId))
                return true;

            Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(DCSO.needfullBuildingId);

            if (building == null || !building.IsBuilt())
                return false;

            return true;
        }
    }
}
