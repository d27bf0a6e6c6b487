/*
 * Event part tied to one match-3 mode, identified by type and promo type in match3Data. On start
 * it can reset that mode's saved level to 1. On update it reacts only when the last loaded level
 * was of that mode. It then passes a win flag, taken from the winning streak, to UpdateFromLevel.
 */
using UnityEngine;

[System.Serializable]
public class LevelEventPart : EventPart
{
    public int Progress { get; set; }

    public AdditionalMatch3Data match3Data;

    public bool clearOnStart;

    public string mechanicsSettingsSO;

    public override void OnInit()
    {
    }

    public override void StartEvent()
    {
        base.StartEvent();
        if (clearOnStart)
        {
            // Looks up the saved data for this part's match-3 type and promo type, and writes
            // level 1 into it.
            var levelData =
                Assets.Scripts.Core.StorageController.Instance.SavesData.Match3Block.GetMatch3Data(
                    match3Data.type, match3Data.promoType);
            levelData.level = 1;
        }
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        var lastType = Match3Engine.LevelLoadController.Match3Type;
        var lastPromo = Match3Engine.LevelLoadController.PromoType;
        // Both type and promo must equal those of the level loaded last. Otherwise this part
        // ignores the update.
        if (match3Data.promoType == lastPromo && match3Data.type == lastType)
        {
            // A nonzero winning streak counts as a win.
            bool win = (MonoSingleton<GameController>.Instance.GetWinningStreakValue() != 0);
            UpdateFromLevel(win);
        }
    }

    /// <summary>
    /// The base version ignores the win flag and shows the event popup unless a cutscene action is
    /// running. Subclasses can override it to use the flag.
    /// </summary>
    protected virtual void UpdateFromLevel(bool win)
    {
        if (!Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning)
        {
            EventItem.ShowPopup();
        }
    }
}
