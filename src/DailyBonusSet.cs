/*
 * Asset listing daily rewards, each entry pairing a dayId with its list of rewards and a special
 * notification key.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyBonusSet", menuName = "Scriptable Objects/DailyBonus/DailyBonusSet")]
public class DailyBonusSet : ScriptableObject
{
    [Serializable]
    public struct DailyReward
    {
        public int dayId;
        public List<RewardData> rewards;
        public string specialNotificationKey;
    }

    public List<DailyReward> bonus;
}
