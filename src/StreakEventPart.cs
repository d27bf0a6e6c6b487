using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Win streak event: each level won in a row moves the player one pack further; the current
/// pack's rewards are given at the start of the next level. ProgressLevels is kept in the save.
/// </summary>
public class StreakEventPart : EventPart
{
    [SerializeField] private List<BaseRewardPack> _packs = new List<BaseRewardPack>();
    [SerializeField] private string _sourceId;

    public int ProgressLevels { get; set; }

    public List<BaseRewardPack> Packs => _packs;

    public override void OnInit()
    {
    }

    public override void ApplyData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.ApplyData(specialEventSaveItem);
        ProgressLevels = specialEventSaveItem.progress;
    }

    public override void UpdateData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.UpdateData(specialEventSaveItem);
        specialEventSaveItem.progress = ProgressLevels;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        ProgressLevels = 0;
    }

    public bool IsActive()
    {
        return EventItem.IsAvailable() && EventItem.IsStarted() && !EventItem.IsEventEnd();
    }

    /// <summary>
    /// The pack of the current streak: one win is pack 0, and past the last pack it stays there.
    /// </summary>
    public int GetPackIndex()
    {
        return Mathf.Clamp(ProgressLevels - 1, 0, Mathf.Max(0, _packs.Count - 1));
    }

    public int GetStreakStep()
    {
        return ProgressLevels;
    }

    /// <summary>
    /// Null when the event has no packs.
    /// </summary>
    public RewardsList GetRewardList()
    {
        if (_packs.Count == 0)
            return null;

        return new RewardsList(_packs[GetPackIndex()].GetRewards().ToList());
    }

    public string GetSourceId()
    {
        return _sourceId;
    }
}
