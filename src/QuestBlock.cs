/*
 * Saves and restores quest progress: the current chapter, day and location index, plus quest save
 * ids grouped by status into sub-blocks. UpdateData reads these from the QuestSystem singleton and
 * rebuilds every sub-block; ApplyData sets each listed quest's status, then refreshes dependencies
 * and restores the chapter and day. Both paths need GetCurrentChapter to return a chapter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using GameDevWare.Serialization;

#pragma warning disable 414 //suppress "member is never used" from Unity

[TypeSerializer(typeof(ExtendedSaveItemSerializer<QuestBlock>))]
public class QuestBlock : ISavesData
{
    [ExtendedDataMember("c")]
    public string CurrentChapter { get; set; }

    [ExtendedDataMember("i")]
    public int LocationIndex { get; set; }

    [ExtendedDataMember("d")]
    public int CurrentDay { get; set; }

    [ExtendedDataMember("s")]
    public List<QuestSubBlock> SubBlocks { get; set; }

    public void ApplyData()
    {
        if (SubBlocks == null)
            return;

        // Sub-blocks apply in this order, so a save id listed under more than one state ends with
        // the later one, such as Complete over Started.
        ApplyData(Quest.State.Available);
        ApplyData(Quest.State.Started);
        ApplyData(Quest.State.Complete);

        // Dependencies are updated only after every saved status has been applied.
        MonoSingleton<QuestSystem>.Instance.UpdateQuestDependencies();
        // A saved chapter id that does not resolve to a chapter is replaced with training, so the
        // day below is set on that chapter.
        MonoSingleton<QuestSystem>.Instance.CurrentChaperId = CurrentChapter;
        // check quest chapter
        if (MonoSingleton<QuestSystem>.Instance.GetCurrentChapter() == null)
            MonoSingleton<QuestSystem>.Instance.CurrentChaperId = "training";
        MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().CurrentDayId = CurrentDay;
    }

    private void ApplyData(Quest.State state)
    {
        var sb = SubBlocks.FirstOrDefault(x => x.State == state);
        if (sb == null)
            return;

        for (var i = 0; i < sb.Quests.Count; i++)
        {
            var id = sb.Quests[i];

            var quest = MonoSingleton<QuestSystem>.Instance.GetQuestBySaveId(id);

            // Save ids with no matching quest are skipped.
            if (quest == null)
                continue;

            quest.Status = state;
        }
    }

    public void UpdateData()
    {
        CurrentChapter = MonoSingleton<QuestSystem>.Instance.CurrentChaperId;
        CurrentDay = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().CurrentDayId;
        LocationIndex = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().LocationIndex;

        // The first save creates the Available, Started and Complete sub-blocks; quests in any other
        // state are not stored.
        if (SubBlocks == null)
        {
            SubBlocks = new List<QuestSubBlock>();
            SubBlocks.Add(new QuestSubBlock { State = Quest.State.Available, Quests = new List<int>() });
            SubBlocks.Add(new QuestSubBlock { State = Quest.State.Started, Quests = new List<int>() });
            SubBlocks.Add(new QuestSubBlock { State = Quest.State.Complete, Quests = new List<int>() });
        }

        for (var i = 0; i < SubBlocks.Count; i++)
        {
            var sb = SubBlocks[i];
            UpdateData(sb);
        }
    }

    private void UpdateData(QuestSubBlock sb)
    {
        // Cleared first, so each save lists only quests whose current status equals this
        // sub-block's state.
        sb.Quests.Clear();
        foreach (var item in MonoSingleton<QuestSystem>.Instance.AllQuests.Values)
        {
            if (item.Status != sb.State)
                continue;

            sb.Quests.Add(item.SaveId);
        }
    }
}

#pragma warning restore 414
