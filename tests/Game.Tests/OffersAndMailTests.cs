/*
 * Checks from the garden that the server's offer shows in the bank with its product and price,
 * that buying it is declined and leaves the coins unchanged, and that the welcome mail opens from
 * its icon, pays 150 coins on Continue and then leaves the mailbox empty.
 */
using Assets.Scripts.Core;
using Xunit;

// The server's special offer in the bank, and the mail, reached with taps from the garden.
public class OffersAndMailTests
{
    [Fact]
    public void TheServersOfferShowsInTheBankAndItsBuyIsDeclined()
    {
        using var user = new User();
        // The bank is opened only once the offers have arrived and IAP is initialised; before that
        // the offer could be missing from the screen.
        Assert.True(user.Until(() => GameController.Instance.SpecialOffers.IsOffersReceived() && IapController.Instance.IsInitialized()));
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

        user.Tap("Coins");
        string screen = user.Look();
        user.Tap("Buy");
        user.Wait(2);

        Assert.Contains("\"Spring sale\"", screen);
        // The offer's product at its price.
        Assert.Contains("\"2000 coins\" \"Twice the coins of a small pack\" \"1.99 USD\"", screen);
        // The decline shows only in the log, as an entry naming 'spring_pack' with
        // PaymentDeclined.
        Assert.Contains(user.Log, x => x.Contains("'spring_pack'") && x.Contains("PaymentDeclined"));
        Assert.Equal(coins, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheWelcomeMailArrivesOpensFromItsIconAndPaysOnContinue()
    {
        using var user = new User();
        // The first quest, which the garden plays as it shows, sent the mail.
        Assert.True(StorageController.Instance.SavesData.ContainsMail("welcome"));
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

        user.Tap("Mail");
        var popup = UIMainController.Instance.GetWindow<UIBaseMailPopup>("MailPopup");
        Assert.True(popup.gameObject.activeInHierarchy);
        string screen = user.Look();
        user.Tap("MailPopup/Button");
        user.Wait(5);

        Assert.Contains("\"Welcome to the garden!\"", screen);
        // Continue pays exactly 150 coins, closes the popup and removes the mail.
        Assert.Equal(coins + 150, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.False(popup.gameObject.activeInHierarchy);
        Assert.Empty(GameController.Instance.MailSystem.GetMailIds());
        Assert.DoesNotContain("Welcome to the garden!", user.Look());
        Assert.Empty(user.Exceptions);
    }
}
