using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using DevToDev;
using Match3Engine;
using Newtonsoft.Json.Linq;
using TMPro;
using Xunit;

// Each screen's buttons live only in its own mode (the garden's HUD or the level's), and each HUD shows the
// coins, stars and level of the moment; a timed level shows its clock and its first fail offers the first deal.
public class ModeAndHudTests
{
    private const int TimedLevel = 7;

    private static GameController Game => GameController.Instance;

    private static UIGameWindow GameUI => UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

    private static HUDController LevelHud => ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");

    private static void StartLevel(User user)
    {
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        Assert.True(user.Until(() => Game.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        user.Wait(2);
    }

    // The level's tutorial text (if any) closed, then three berries of an unmet goal lined up by each drag until won.
    private static void WinLevel(User user)
    {
        if (user.Look().Contains("[Tap]"))
        {
            user.Tap("FUEPlayer/Tap");
            user.Wait(1);
        }
        for (int i = 0; i < 30 && !SessionAssistant.logic.IsFinished; i++)
        {
            int goal = SessionAssistant.logic.Collecting.First(c => !c.IsTargetComplete()).id;
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", $"{goal}{goal}0{goal}12");
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }
        Assert.True(SessionAssistant.logic.IsFinished);
    }

    // The won level's Continue, back in the garden; what the won level opens there closed.
    private static void BackInGarden(User user)
    {
        Assert.True(user.Until(() => user.Look().Contains("[Continue]"), 30f));
        user.Tap("Continue");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        for (int i = 0; i < 5 && ManagerLocator.Get<IDialogManager>().HasOpenedDialogs(); i++)
        {
            user.Tap(user.Look().Contains("[Next]") ? "Next" : "Close");
            user.Wait(2);
        }
    }

    private static void AssertHudShowsTheProgress()
    {
        Assert.Equal(StorageController.Instance.Progress.Coins.ToString(), GameUI.coinsCountTextElement.text);
        Assert.Equal(Game.GetStars().ToString(), GameUI.starsCounterTextElement.text);
        Assert.Equal(Game.CurrentMatch3Getter.GetMatch3Level().ToString(), GameUI.levelMatch3TextElement.text);
    }

    [Fact]
    public void DuringALevelNoGardenButtonAndBackInTheGardenNoLevelButton()
    {
        using var user = new User();
        StartLevel(user);
        string level = user.Look();
        user.Tap("FUEPlayer/Tap");
        user.Wait(1);
        user.Tap("HUDController/Root/Pause");
        user.Tap("SettingsPanel/Quit");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        string garden = user.Look();

        Assert.Contains("[Info]", level);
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
        StartLevel(user);
        WinLevel(user);
        BackInGarden(user);

        Assert.True(StorageController.Instance.Progress.Coins > coins);
        Assert.Equal(2, Game.CurrentMatch3Getter.GetMatch3Level());
        AssertHudShowsTheProgress();
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ATournamentsTakeShowsTheNewCoinsAndItsPointsFlyNoMore()
    {
        using var user = new User();
        StorageController.Instance.Progress.Match3Level = ResourceManager.GetTournamentSettings().minM3LevelForTournaments;
        StartLevel(user);
        WinLevel(user);
        Assert.True(user.Until(() => GameUI.GetAddedTPointsCount() > 0, 30f));
        int points = GameUI.GetAddedTPointsCount();
        BackInGarden(user);
        // The points have flown to the garden's tournament icon.
        Assert.True(user.Until(() => GameUI.GetAddedTPointsCount() == 0, 10f));
        user.Wait(3);
        Assert.DoesNotContain($"\"+{points}\"", user.Look());

        int coins = StorageController.Instance.Progress.Coins;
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
    public void APushRewardShowsTheNewCoins()
    {
        LocalGameServer.PNRewards.Add(new JObject { ["key"] = "spring", ["rewards"] = new JArray(new JObject { ["type"] = "Coins", ["amount"] = 50 }) });
        try
        {
            using var user = new User();
            int coins = StorageController.Instance.Progress.Coins;
            PushManager.PushReceived(new Dictionary<string, string> { ["reward_token"] = "spring" });
            user.Wait(1);

            user.Tap("PNReward");
            user.Tap("Claim");
            user.Wait(1);

            Assert.Equal(coins + 50, StorageController.Instance.Progress.Coins);
            AssertHudShowsTheProgress();
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.PNRewards.RemoveAll();
        }
    }

    [Fact]
    public void ABoosterBoughtInALevelShowsTheNewCoinsThere()
    {
        using var user = new User();
        StorageController.Instance.Progress.Match3Level = ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(BoosterType.Broom);
        StartLevel(user);
        StorageController.Instance.Progress.Coins = 5000;
        Assert.Equal(0, Game.GetBoosterCount(BoosterType.Broom));

        user.Tap("HUDController/Root/Boosters/Hammer");
        user.Tap("Buy");
        user.Wait(1);

        Assert.True(StorageController.Instance.Progress.Coins < 5000);
        Assert.Equal(StorageController.Instance.Progress.Coins.ToString(), LevelHud.coinsCountTextElement.text);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheTimedLevelsFirstTimeUpOffersTheFirstDeal()
    {
        using var user = new User();
        StorageController.Instance.Progress.Match3Level = TimedLevel;
        StartLevel(user);
        user.Wait(62);

        string look = user.Look();
        Assert.True(UIMainController.Instance.GetWindow<UITimeUpWindow>(UIConstants.WINDOW_TIME_UP).IsWindowVisible());
        Assert.Contains($"\"{ResourceManager.GetGameSettings().failDeals[0].price}\"", look);
        Assert.DoesNotContain($"\"{ResourceManager.GetGameSettings().failDeals[1].price}\"", look);
        Assert.Equal(1, SessionAssistant.logic.FailsCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheTimedLevelShowsItsSecondsGoingDown()
    {
        using var user = new User();
        StorageController.Instance.Progress.Match3Level = TimedLevel;
        StartLevel(user);
        TMP_Text label = LevelHud.ProgressPanel.MovesCountLabel;

        int before = int.Parse(label.text);
        Assert.Contains($"\"{before}\"", user.Look());
        user.Wait(3);
        int after = int.Parse(label.text);

        Assert.InRange(before, 50, 60);
        Assert.InRange(after, before - 4, before - 2);
        Assert.Equal(after, (int)System.Math.Ceiling(SessionAssistant.logic.TimeLeft));
        Assert.Empty(user.Exceptions);
    }
}
