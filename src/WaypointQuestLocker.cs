/*
 * Waypoint lock that reports enabled once the quest with the serialized id is complete. An unknown
 * id gives false.
 */
using Assets.Scripts.Quests;
using UnityEngine;

public class WaypointQuestLocker : WaypointLocker
{
    [SerializeField]
    private string _questId;

    public string QuestId
    {
        get
        {
            return _questId;
        }
    }

    public override bool IsEnabled()
    {
        return MonoSingleton<QuestSystem>.Instance.IsQuestCompleted(_questId);
    }
}
