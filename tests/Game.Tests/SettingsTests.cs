using System.Collections.Generic;
using DevToDev;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class Issue24Tests
{
    [Fact]
    public void SettingsSwitchMusicSoundAndLanguage()
    {
        using var user = new User();
        user.Tap("Settings");
        Assert.Contains("\"Settings\"", user.Look());

        user.Tap("Music");
        user.Tap("Sound");
        Assert.False(AudioManager.Instance.IsMusicOn());
        Assert.False(AudioManager.Instance.IsSoundOn());
        user.Tap("RU");
        string screen = user.Look();
        user.Tap("EN");

        Assert.Contains("\"Настройки\"", screen);
        Assert.Contains("\"Полно\"", screen);
        Assert.Contains("\"Full\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void BackThenAcceptQuits()
    {
        using var user = new User();
        user.Back();
        Assert.Contains("\"Do you really want to leave the garden?\"", user.Look());

        user.Tap("Quit");

        Assert.True(user.Host.HasQuit);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AForcedUpdateShowsItsDialog()
    {
        LocalGameServer.Versions["androidLeast"] = "2";
        try
        {
            using var user = new User();
            Assert.False(GameController.HasInstance && GameController.Instance.GameStarted);
            Assert.Contains("[Update]", user.Look());
            Assert.Contains("\"A new version is out. Please update the game to keep playing.\"", user.Look());
            user.Back();
            Assert.Contains("[Update]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.Versions.RemoveAll();
        }
    }

    [Fact]
    public void APushRewardPaysOnce()
    {
        LocalGameServer.PNRewards.Add(new JObject { ["key"] = "spring", ["rewards"] = new JArray(new JObject { ["type"] = "Coins", ["amount"] = 50 }) });
        try
        {
            using var user = new User();
            var game = GameController.Instance;
            int coins = game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
            PushManager.PushReceived(new Dictionary<string, string> { ["reward_token"] = "spring" });
            user.Wait(1);

            user.Tap("PNReward");
            Assert.Contains("\"A gift for you: 50 coins!\"", user.Look());
            user.Tap("Claim");
            user.Tap("PNReward");

            Assert.Equal(coins + 50, game.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
            Assert.DoesNotContain("[PNReward]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.PNRewards.RemoveAll();
        }
    }
}
