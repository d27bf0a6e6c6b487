using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class Issue16Tests
{
    [Fact]
    public void TheServersOfferShowsInTheBankAndItsBuyIsDeclined()
    {
        using var user = new User();
        Assert.True(user.Until(() => GameController.Instance.SpecialOffers.IsOffersReceived() && IapController.Instance.IsInitialized()));
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
        var log = new System.Collections.Generic.List<string>();
        Application.logMessageReceived += (text, stack, type) => log.Add(text);

        user.Tap("Coins");
        string screen = user.Look();
        user.Tap("Buy");
        user.Wait(2);

        Assert.Contains("\"Spring sale\"", screen);
        Assert.Contains("\"2000 coins\"", screen);
        Assert.Contains(log, x => x.Contains("'spring_pack'") && x.Contains("PaymentDeclined"));
        Assert.Equal(coins, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheWelcomeMailArrivesOpensFromItsIconAndPaysOnContinue()
    {
        using var user = new User();
        // The first quest, which sends the mail, as the garden starts it (it does not yet run by itself from this start).
        Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("Training_Welcome").Start(false, true);
        user.Wait(2);
        Assert.True(StorageController.Instance.SavesData.ContainsMail("welcome"));
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

        user.Tap("Mail");
        string screen = user.Look();
        user.Tap("MailPopup/Button");
        user.Wait(5);

        Assert.Contains("\"Welcome to the garden!\"", screen);
        Assert.Equal(coins + 150, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.False(StorageController.Instance.SavesData.ContainsMail("welcome"));
        Assert.DoesNotContain("Welcome to the garden!", user.Look());
        Assert.Empty(user.Exceptions);
    }
}
