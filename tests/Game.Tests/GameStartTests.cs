/*
 * Starts the game as a player would, checks it reaches the garden with every controller created,
 * then checks that a restart reads back what the first run saved. User runs the start on
 * construction, records exceptions thrown along the way, and is disposed at the end of each test.
 */
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void GameGoesFromTheSplashToTheGardenAndStartsItsControllers()
    {
        using var user = new User();

        Assert.Empty(user.Exceptions);
        GameController game = GameController.Instance;
        Assert.True(game.GameStarted);
        Assert.Equal("GardenScene", SceneLoader.Instance.CurrentSceneName);
        Assert.NotNull(game.Characters);
        Assert.NotNull(game.Journal);
        Assert.NotNull(game.Locations);
        Assert.NotNull(game.FUE);
        Assert.NotNull(game.Ads);
        Assert.NotNull(game.SpecialOffers);
        Assert.NotNull(game.DailyChallenges);
        Assert.NotNull(game.WayPoints);
    }

    [Fact]
    public void SecondStartLoadsTheProgressTheFirstOneSaved()
    {
        using var user = new User();
        // Seven extra coins change the saved progress, so the restart has something to read back.
        GameController.Instance.CurrencyGetter.FindForCoins().AddCoins(7);
        int coins = StorageController.Instance.Progress.Coins;

        user.Restart();

        Assert.Empty(user.Exceptions);
        Assert.True(GameController.Instance.GameStarted);
        Assert.Equal(coins, StorageController.Instance.Progress.Coins);
    }
}
