/*
 * Plays through the game in Russian and through the level feedback dialog, reading the screen with
 * Look, which shows texts in quotes and object names in brackets. The feedback tests win level 5
 * through the dev panel and close what the win opens until the feedback dialog is up. They then
 * read the analytics lines that a rating writes to the log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

// Russian texts on the shipped screens; the level feedback dialog after its won level.
public class LanguageAndFeedbackTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static bool FeedbackOpen() => Dialogs.GetDialogByName<BaseDialog>("LevelFeedbackDialog") != null;

    // The texts on screen that are a key ("Group.Key") rather than a text.
    private static List<string> RawKeys(string look)
    {
        // Matches a quoted word followed by one or more .word parts, such as "Group.Key"; group 1
        // holds the key without its quotes.
        return Regex.Matches(look, "\"(\\w+(\\.\\w+)+)\"").Select(m => m.Groups[1].Value).ToList();
    }

    // The feedback level won from the garden through the HUD's dev panel; back in the garden, what the win
    // opens before the feedback dialog closed.
    private static void WinTheFeedbackLevel(User user)
    {
        user.StartLevel(5);
        user.WinLevelByDev();
        user.ContinueToGarden();
        user.CloseDialogs(FeedbackOpen);
        Assert.True(FeedbackOpen());
    }

    /// <summary>
    /// Only log lines for the LevelFeedback event count as ratings.
    /// </summary>
    private static IEnumerable<string> Ratings(User user) => user.Log.Where(x => x.Contains("LevelFeedback {"));

    [Fact]
    public void RussianChosenInSettingsShowsNoKeyInTheGardenTheChallengeMapTheTournamentAndTheEvents()
    {
        using var user = new User();
        user.Tap("Settings");
        user.Tap("RU");
        // The language takes effect on restart; Until waits for the garden to show again.
        user.Restart();
        Assert.True(user.Until(() => user.Look().Contains("[Labrador]")));
        var screens = new List<string> { user.Look() };

        user.Tap("challengesNotificationElement");
        screens.Add(user.Look());
        user.Tap("ChallengeProgressPopup/Close");
        user.Wait(1);
        user.Tap("Tournament");
        screens.Add(user.Look());
        user.Tap("TournamentNotAvailableDialog/Close");
        user.Wait(1);
        // Raising the level to the tournament minimum swaps the not-available dialog for the start
        // dialog.
        StorageController.Instance.Progress.Match3Level = ResourceManager.GetTournamentSettings().minM3LevelForTournaments;
        user.Tap("Tournament");
        screens.Add(user.Look());
        user.Tap("TournamentStart1Dialog/Close");
        user.Wait(1);
        screens.AddRange(user.LookAtEvents());

        Assert.Contains("\"Лабрадор\"", screens[0]);
        Assert.Contains("\"Серия побед\"", screens[0]);
        Assert.Contains("\"Ежедневное испытание\"", screens[1]);
        Assert.Contains("\"" + Language.Get("Tournament.NotAvailable", "Popups") + "\"", screens[2]);
        Assert.Contains("\"" + Language.Get("Tournament.Start1", "Popups") + "\"", screens[3]);
        // No screen may show a key left untranslated.
        Assert.All(screens, s => Assert.Empty(RawKeys(s)));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AfterTheFeedbackLevelIsWonTheFeedbackDialogTakesOneRating()
    {
        using var user = new User();
        WinTheFeedbackLevel(user);
        string look = user.Look();
        Assert.Contains("\"" + Language.Get("LevelFeedback.Title", "Popups") + "\"", look);
        Assert.Contains("[Star4]", look);
        Transform stars = Dialogs.GetDialogByName<BaseDialog>("LevelFeedbackDialog").transform.Find("Stars");
        Transform star4 = stars.Find("Star4"), star5 = stars.Find("Star5");

        user.Tap("Star4");
        // The second tap comes after a rating is taken and is ignored, so only one event with four
        // stars is logged.
        user.Tap("Star2");
        user.Wait(3);

        Assert.Equal(new[] { "[DevToDev] CustomEvent LevelFeedback {Level=6, Stars=4}" }, Ratings(user));
        Assert.True(star4.localScale.x > 0f);
        // Stars above the rating stay at zero scale while the rated ones show.
        Assert.Equal(0f, star5.localScale.x);
        Assert.False(FeedbackOpen());
        Assert.DoesNotContain("[Star1]", user.Look());
        // The rating time is saved in the UF part of the saves.
        Assert.True(StorageController.Instance.SavesData.UF.lastLevelFeedbackTime > 0);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheFeedbackDialogClosedWithoutARatingChangesNothing()
    {
        using var user = new User();
        WinTheFeedbackLevel(user);
        var progress = StorageController.Instance.Progress;
        int coins = progress.Coins, level = progress.Match3Level;

        user.Tap("LevelFeedbackDialog/Close");
        user.Wait(2);

        Assert.False(FeedbackOpen());
        // Closing the dialog logs no rating and leaves coins and level as they were.
        Assert.Empty(Ratings(user));
        Assert.Equal(coins, progress.Coins);
        Assert.Equal(level, progress.Match3Level);
        Assert.Empty(user.Exceptions);
    }
}
