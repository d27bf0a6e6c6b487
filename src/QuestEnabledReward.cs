/*
 * Reward that logs its quest id when received and queues a RunZeroQuestsGameEvent on the garden
 * scene events queue.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class QuestEnabledReward : BaseReward
{
    public string QuestId { get; private set; }
 
    public QuestEnabledReward(string questId)
    {
        QuestId = questId;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        Debug.LogError("Enqueue run zero quest from quest enabled reward " + QuestId);
        
        MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(
            new RunZeroQuestsGameEvent());
    }

    public override string GetUIPrefabName()
    {
        return "quest";
    }

    public override string GetAnalyticsName()
    {
        return"quest_" + QuestId;
    }
}
