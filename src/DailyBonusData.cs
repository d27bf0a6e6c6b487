/*
 * Editor-created asset that holds the daily bonus sets and the notification settings; circleStep
 * defaults to 5 and maxDayCount to 25.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyBonusData", menuName = "Scriptable Objects/DailyBonus/DailyBonusData")]
public class DailyBonusData : ScriptableObject
{
    public List<DailyBonusSet> sets;
    public bool enableNotifications;
    public int notificationDeltaTime;
    public int circleStep = 5;
    public int maxDayCount = 25;
}
