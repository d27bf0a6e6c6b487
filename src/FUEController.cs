using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Match3Engine.FUE;

/// <summary>
/// Decides when the garden tutorials show: by their conditions (FUEConditionsLoader), by name once
/// their moment comes, or scheduled in the save for a later scene. A match-3 tutorial being played
/// is kept in fueInProgress.
/// </summary>
public class FUEController
{
    private const string UNLOCK_BOOSTER_FUE_PREFIX = "unlock_booster_";

    public static Match3FUEPlayer fueInProgress;

    private readonly List<FUEConditions> _conditions;

    public FUEController()
    {
        _conditions = new FUEConditionsLoader().LoadFUEConditions().ToList();
    }

    /// <summary>
    /// Opens the named tutorial when its condition holds, marking it shown. Params given here
    /// replace the condition's own; immediately skips the dialog queue.
    /// </summary>
    public bool TryShowFUEConditionsByName(string fueName, bool immediately = false, FUEParams fueParams = null)
    {
        FUEConditions conditions = _conditions.Find(x => x.FUEName == fueName);
        if (conditions == null)
            return false;

        SavesData saves = StorageController.Instance.SavesData;
        if (!conditions.Condition(saves))
            return false;

        if (fueParams != null)
        {
            conditions.OverrideFUEParams(fueParams);
        }

        // Marked shown only once the dialog has loaded the tutorial without failing.
        ShowFUE(fueName, conditions.FUEParams, immediately);
        conditions.PostAction(saves);
        return true;
    }

    /// <summary>
    /// Shows in the garden, one after another, the tutorials scheduled for it (not the booster
    /// ones, which wait for the level window).
    /// </summary>
    public void ShowGardenSceneFUE()
    {
        SavesData saves = StorageController.Instance.SavesData;
        foreach (string fueName in saves.ScheduledFUEs.ToList())
        {
            if (fueName.StartsWith(UNLOCK_BOOSTER_FUE_PREFIX))
                continue;

            saves.RemoveScheduledFUE(fueName);
            ShowFUE(fueName, null, false);
        }
    }

    public void ScheduleFUE(string fueName)
    {
        SavesData saves = StorageController.Instance.SavesData;
        if (!saves.ContainsScheduledFUE(fueName))
        {
            saves.AddScheduledFUE(fueName);
        }
    }

    public bool IsFUEScheduled(string fueName)
    {
        return StorageController.Instance.SavesData.ContainsScheduledFUE(fueName);
    }

    public void ClearScheduledFUE(string fueName)
    {
        StorageController.Instance.SavesData.RemoveScheduledFUE(fueName);
    }

    public string GetUnlockBoosterFUEKey(BoosterType type)
    {
        return UNLOCK_BOOSTER_FUE_PREFIX + type.ToString().ToLowerInvariant();
    }

    public bool IsBoosterFUEScheduled(out string fueName)
    {
        fueName = StorageController.Instance.SavesData.ScheduledFUEs.FirstOrDefault(x => x.StartsWith(UNLOCK_BOOSTER_FUE_PREFIX));
        return fueName != null;
    }

    /// <summary>
    /// True when a quest of the day can be bought with the stars the player has.
    /// </summary>
    public bool ShouldShowCompleteQuestFUE()
    {
        int stars = MonoSingleton<GameController>.Instance.GetStars();
        return GetBuyableQuests().Any(x => x.PriceStars <= stars);
    }

    /// <summary>
    /// True when the day has quests to buy but the player lacks the stars for every one of them,
    /// so the way on is to play a level.
    /// </summary>
    public bool ShouldShowNeedKeysFUE()
    {
        int stars = MonoSingleton<GameController>.Instance.GetStars();
        List<Quest> quests = GetBuyableQuests();
        return quests.Count > 0 && quests.All(x => x.PriceStars > stars);
    }

    private static List<Quest> GetBuyableQuests()
    {
        Day day = QuestSystem.HasInstance ? QuestSystem.Instance.GetCurrentChapter()?.GetCurrentDay() : null;
        return day == null ? new List<Quest>() : day.GetAvailableQuests().Where(x => x.CanBuy).ToList();
    }

    private static void ShowFUE(string fueName, FUEParams fueParams, bool immediately)
    {
        if (immediately)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("GameFUEDialog", null, fueName, fueParams);
        }
        else
        {
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("GameFUEDialog", null, fueName, fueParams);
        }
    }
}
