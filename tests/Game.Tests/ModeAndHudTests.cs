/*
 * Plays a simulated user through levels, the garden, a tournament payout, the piggy bank and a
 * booster purchase, and checks which buttons each screen shows and that the HUD labels match the
 * stored coins, the stars and the current match-3 level. The shared checker compares each label
 * with the ToString of its source value.
 */
using Assets.Scripts.Core;
using Match3Engine;
using TMPro;
using Xunit;

// Each screen's buttons live only in its own mode (the garden's HUD or the level's), and each HUD shows the
// coins, stars and level of the moment; a timed level shows its clock.
public class ModeAndHudTests
{
    /// <summary>
    /// The level number these tests treat as timed; its clock is expected to start between 50 and
    /// 60 seconds.
    /// </summary>
    private const int TimedLevel = 7;

    private static GameController Game => GameController.Instance;

    private static UIGameWindow GameUI => UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

    private static HUDController LevelHud => ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");

    /// <summary>
    /// The garden HUD labels must show each value exactly as ToString formats it.
    /// </summary>
    internal static void AssertHudShowsTheProgress()
    {
        Assert.Equal(StorageController.Instance.Progress.Coins.ToString(), GameUI.coinsCountTextElement.text);
        Assert.Equal(Game.GetStars().ToString(), GameUI.starsCounterTextElement.text);
        Assert.Equal(Game.CurrentMatch3Getter.GetMatch3Level().ToString(), GameUI.levelMatch3TextElement.text);
    }

    [Fact]
    public void DuringALevelNoGardenButtonAndBackInTheGardenNoLevelButton()
    {
        using var user = new User();
        user.StartLevel();
        string level = user.Look();
        // Pause, then Quit in the settings panel, leaves the level; the garden can take up to 30
        // seconds to show.
        user.Tap("HUDController/Root/Pause");
        user.Tap("SettingsPanel/Quit");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        string garden = user.Look();

        Assert.Contains("[Info]", level);
        // The level screen shows the level HUD's Info button but none of the garden's buttons.
        Assert.All(new[] { "[Journal]", "[Play]", "[Coins]", "[Cheats]" }, button => Assert.DoesNotContain(button, level));
        Assert.Contains("[Play]", garden);
        Assert.All(new[] { "[Info]", "[Dev]", "[Tap]" }, button => Assert.DoesNotContain(button, garden));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AfterAWonLevelTheGardenHudShowsTheNewCoinsStarsAndLevel()
    {
        using var user = new User();
        int coins = StorageController.Instance.Progress.Coins;
        user.StartLevel();
        user.WinLevel();
        user.ContinueToGarden();
        user.CloseDialogs();

        Assert.True(StorageController.Instance.Progress.Coins > coins);
        // The win moves the current match-3 level to 2.
        Assert.Equal(2, Game.CurrentMatch3Getter.GetMatch3Level());
        AssertHudShowsTheProgress();
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ATournamentsTakeShowsTheNewCoinsAndItsPointsFlyNoMore()
    {
        using var user = new User();
        // Starts at the tournament's minimum level, so the win earns tournament points.
        user.StartLevel(ResourceManager.GetTournamentSettings().minM3LevelForTournaments);
        user.WinLevel();
        Assert.True(user.Until(() => GameUI.GetAddedTPointsCount() > 0, 30f));
        int points = GameUI.GetAddedTPointsCount();
        user.ContinueToGarden();
        user.CloseDialogs();
        // The points have flown to the garden's tournament icon.
        Assert.True(user.Until(() => GameUI.GetAddedTPointsCount() == 0, 10f));
        user.Wait(3);
        Assert.DoesNotContain($"\"+{points}\"", user.Look());

        int coins = StorageController.Instance.Progress.Coins;
        // The test server ends the tournament, and a Take button appears within 40 seconds.
        user.Host.Server.EndTournament(0);
        Assert.True(user.Until(() => user.Look().Contains("[Take]"), 40f));
        user.Tap("Take");
        Assert.True(user.Until(() => StorageController.Instance.Progress.Coins > coins, 10f));
        user.Wait(1);

        AssertHudShowsTheProgress();
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void APiggyBankPayoutShowsTheNewCoins()
    {
        using var user = new User();
        var piggy = Game.SpecialEvents.GetSpecialItemById("piggybank");
        Assert.True(user.Until(() => piggy.IsAvailable()));
        var part = piggy.GetPart<RewardForNLevelsPart>();
        // The event's levels are all won.
        typeof(RewardForNLevelsPart).GetProperty("Progress").SetValue(part, part.levelCount);
        int coins = StorageController.Instance.Progress.Coins;

        user.Tap("PiggyBank");
        user.Tap("PiggyBankDialog/Play");
        user.Wait(1);

        Assert.True(StorageController.Instance.Progress.Coins > coins);
        AssertHudShowsTheProgress();
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ABoosterBoughtInALevelShowsTheNewCoinsThere()
    {
        using var user = new User();
        // Starts at the level from which the Broom booster is offered; the 5000 coins cover the
        // purchase.
        user.StartLevel(ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(BoosterType.Broom));
        StorageController.Instance.Progress.Coins = 5000;
        Assert.Equal(0, Game.GetBoosterCount(BoosterType.Broom));

        user.Tap("HUDController/Root/Boosters/Hammer");
        user.Tap("Buy");
        user.Wait(1);

        Assert.True(StorageController.Instance.Progress.Coins < 5000);
        // In a level the coins label checked is the level HUD's, not the garden's.
        Assert.Equal(StorageController.Instance.Progress.Coins.ToString(), LevelHud.coinsCountTextElement.text);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheTimedLevelShowsItsSecondsGoingDown()
    {
        using var user = new User();
        user.StartLevel(TimedLevel);
        TMP_Text label = LevelHud.ProgressPanel.MovesCountLabel;

        int before = int.Parse(label.text);
        Assert.Contains($"\"{before}\"", user.Look());
        user.Wait(3);
        int after = int.Parse(label.text);

        // Three seconds of waiting drop the clock by 2 to 4, which leaves room for frame timing.
        Assert.InRange(before, 50, 60);
        Assert.InRange(after, before - 4, before - 2);
        // The label shows TimeLeft rounded up, so 56.3 seconds reads "57".
        Assert.Equal(after, (int)System.Math.Ceiling(SessionAssistant.logic.TimeLeft));
        Assert.Empty(user.Exceptions);
    }
}
