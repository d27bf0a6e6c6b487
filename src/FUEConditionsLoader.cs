/*
 * Builds the fixed list of first-time-experience conditions, each pairing a progress-flag check
 * with a post action that adds that same flag to the save progress. The list comes from a lazy
 * iterator, so each enumeration creates fresh objects in the order written, and the predicates
 * read game state only when a caller invokes them. Only the infinite lives entry carries
 * parameters; the rest pass null.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests;
using Match3Engine;
using System.Linq;

public class FUEConditionsLoader
{
    public IEnumerable<FUEConditions> LoadFUEConditions()
    {
        // Applies only while the flag check passes and a level is loaded with nonzero complexity;
        // null field data or zero complexity rejects it.
        yield return new FUEConditions("dc_levelStar", null, x =>
        {
            if (!FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.FirstEnableStar))
                return false;

            if (LevelLoadController.Instance.currFieldData == null)
                return false;

            var complexity = LevelLoadController.Instance.currFieldData.complexity;
            if (complexity == 0)
                return false;

            return true;
        }, x =>
        {
            x.Progress.AddFUEFlags(ProgressData.FUEFlags.FirstEnableStar);
        });


        // Needs at least one available quest of the current day that cannot be passed with
        // frendies but can be bought; an empty quest list gives false.
        yield return new FUEConditions("dc_quest_by_coins", null, x =>
        {
            if (!FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.FirstEnableCoin))
                return false;

            List<Quest> quests = QuestSystem.Instance.GetCurrentChapter().GetCurrentDay().GetAvailableQuests();
            return quests.Any<Quest>((n) => !n.CanPassQuestByFrendies() && n.CanBuy);
        }, x =>
        {
            x.Progress.AddFUEFlags(ProgressData.FUEFlags.FirstEnableCoin);
        });

        // Needs any available quest of the current day that can be passed with frendies.
        yield return new FUEConditions("dc_quest_by_frendies", null, x =>
        {
            if (!FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.FirstEnableFrendies))
                return false;

            List<Quest> quests = QuestSystem.Instance.GetCurrentChapter().GetCurrentDay().GetAvailableQuests();
            return quests.Any<Quest>((n) => n.CanPassQuestByFrendies());
        }, x =>
        {
            x.Progress.AddFUEFlags(ProgressData.FUEFlags.FirstEnableFrendies);
        });

        
        // Carries a 60-minute value, which the infinite lives tutorial puts into its pluralized
        // text.
        yield return new FUEConditions("infinite_lives",
            new InfiniteLivesFUEParams {Minutes = 60},
            x => FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.InfiniteLives),
            x => { x.Progress.AddFUEFlags(ProgressData.FUEFlags.InfiniteLives); });

        
        // These remaining entries check only their own flag, with no game-state test.
        yield return new FUEConditions("dc_daily_bonus", null, x => FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,ProgressData.FUEFlags.DailyBonus),
            x => { x.Progress.AddFUEFlags(ProgressData.FUEFlags.DailyBonus); });




        yield return new FUEConditions("dc_out_of_moves", null,
            x => FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None, ProgressData.FUEFlags.OutOfMoves),
            x => { x.Progress.AddFUEFlags(ProgressData.FUEFlags.OutOfMoves); });

        yield return new FUEConditions("dc_level_completed", null,
            x => FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.CompletedLevelWindow),
            x => { x.Progress.AddFUEFlags(ProgressData.FUEFlags.CompletedLevelWindow); });


        yield return new FUEConditions("dc_inter_icon", null,
            x => FueUtils.CheckFUEFlags(x.Progress.FUE, ProgressData.FUEFlags.None,
                ProgressData.FUEFlags.InteriorIcon),
            x => { x.Progress.AddFUEFlags(ProgressData.FUEFlags.InteriorIcon); });
        
    }
}
