/*
 * Configures one kind of passer character in a ScriptableObject asset. It holds the character
 * name, waypoint zone, spawn point index, delays and its own weight, so the asset can itself be
 * picked by weight. Two weighted collections, idle actions and spawn positions, are sampled at
 * random in proportion to their entries' weights. CheckCondition makes the passer available only
 * when a quest system exists and the optional required quest is completed.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Passers
{
    [CreateAssetMenu(fileName = "PasserData", menuName = "Scriptable Objects/Passers/PasserData")]
    public class PassersData : ScriptableObject, IWeightObject
    {
        /// <summary>
        /// An idle action name whose weight is exposed through IWeightObject for weighted sampling.
        /// </summary>
        [Serializable]
        public struct IdleActionData : IWeightObject
        {
            public string name;
            public float weight;

            public float Weight
            {
                get { return weight; }
            }
        }

        [Serializable]
        public class LogicWeightedCollection : WeightedCollection<IdleActionData>
        {
        }

        /// <summary>
        /// A spawn position name with the weight used when sampling spawn positions.
        /// </summary>
        [Serializable]
        public struct SpawnData : IWeightObject
        {
            public string name;
            public float weight;

            public float Weight
            {
                get { return weight; }
            }
        }

        [Serializable]
        public class SpawnWeightedCollection : WeightedCollection<SpawnData>
        {
        }

        public string characterName;

        public WaypointsZone zoneOfPoints;

        /// <summary>
        /// When set, the passer is available only after this quest is completed; empty means no
        /// requirement.
        /// </summary>
        [SerializeField] private string completedQuestId;
        public int spamPointIndex;
        public List<MinMaxValue> delays;
        /// <summary>
        /// Defaults to 1 so assets left unedited are picked at the same rate.
        /// </summary>
        public float weight = 1f;

        public LogicWeightedCollection logicCollection = new LogicWeightedCollection();
        public SpawnWeightedCollection spawnCollection = new SpawnWeightedCollection();

        public float Weight
        {
            get
            {
                return weight;
            }
        }

        /// <summary>
        /// True only when the quest condition holds and at least one idle action is configured.
        /// </summary>
        public bool CanGetRandomAction()
        {
            return CheckCondition() && logicCollection.Collection.Count != 0;
        }

        public IdleActionData GetRandomAction()
        {
            return logicCollection.GetRandomWeightedItem();
        }

        public SpawnData GetRandomSpawnPosition()
        {
            return spawnCollection.GetRandomWeightedItem();
        }

        /// <summary>
        /// Also gives the position of the chosen entry within spawnCollection.
        /// </summary>
        public SpawnData GetRandomSpawnPosition(out int index)
        {
            return spawnCollection.GetRandomWeightedItem(out index);
        }

        public bool CheckCondition()
        {
            // Without a quest system instance the condition fails rather than passing.
            if (MonoSingleton<QuestSystem>.Instance == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(completedQuestId) && !MonoSingleton<QuestSystem>.Instance.IsQuestCompleted(completedQuestId))
            {
                return false;
            }

            return true;
        }
    }
}
