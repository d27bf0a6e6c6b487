/*
 * Plays a new garden through quests priced in keys, coins, friend points and an event currency,
 * and checks which price each button spends, what opens when the player has too little, and that a
 * quest's reward pays once, even across a restart. The private helpers chain together: the mail's
 * coins and a won level's key lead to the meadow, and from there to the later meadow quests.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Xunit;
using Xunit.Abstractions;

// The journal's quest prices (keys, coins, friend points) and a quest's reward, played from a new garden.
public class QuestPriceAndRewardTests
{
    /// <summary>
    /// Receives the journal and hint texts from the texts test for the test output.
    /// </summary>
    private readonly ITestOutputHelper _out;

    public QuestPriceAndRewardTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static ICrossCurrencyManager Currency => GameController.Instance.CurrencyGetter;

    private static Quest QuestByName(string id) => QuestSystem.Instance.GetQuestByName(id);

    // A won level's key builds the gazebo; its cutscene is tapped through.
    private static void BuildTheGazebo(User user)
    {
        user.StartLevel();
        // The level is won through the dev route, which gives the key that the gazebo's Stars
        // button spends.
        user.WinLevelByDev();
        user.ContinueToGarden();
        user.OpenJournal();
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        user.Wait(2);
        user.Tap("Accept");
        user.Wait(5);
    }

    // The welcome mail's gift: 150 coins.
    private static void CollectTheMail(User user)
    {
        user.Tap("Mail");
        user.Wait(1);
        user.Tap("Button");
        user.Wait(1);
    }

    // Into the meadow: the gazebo for a key, the pumpkins for the mail's coins, and the key of one more level.
    internal static void PlayIntoTheMeadow(User user)
    {
        CollectTheMail(user);
        BuildTheGazebo(user);
        user.OpenJournal();
        user.Tap("Training_Decorate/Buttons/Coins");
        user.Wait(5);
        // The pumpkins quest moves the current chapter to "meadow".
        Assert.Equal("meadow", QuestSystem.Instance.CurrentChaperId);
        user.StartLevel();
        user.WinLevelByDev();
        user.ContinueToGarden();
    }

    // The meadow cleared for a key; its reward's window closed.
    private static void ClearTheMeadow(User user)
    {
        PlayIntoTheMeadow(user);
        user.OpenJournal();
        user.Tap("Meadow_Clear/Buttons/Stars");
        user.Wait(3);
        user.Tap("QuestRewardDialog/Close");
        user.Wait(1);
    }

    [Fact]
    public void SkippingTheStarQuestByCoinsCostsItsPriceAndWithTooFewOpensTheBank()
    {
        using var user = new User();
        BuildTheGazebo(user);
        Quest quest = QuestByName("Training_Decorate");

        user.OpenJournal();
        // The row shows the quest's title, its key price of 1 and its coin price of 100.
        Assert.Contains("\"Plant pumpkins\" \"1\" \"100\"", user.Look());
        user.Tap("Training_Decorate/Buttons/Coins");
        user.Wait(1);
        // With too few coins, the Coins button opens the bank and leaves the quest available.
        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").IsWindowVisible());
        Assert.Equal(Quest.State.Available, quest.Status);
        user.Tap("BankPopup/Close");
        user.Wait(1);

        CollectTheMail(user);
        int coins = Currency.GetCurrency(CrossCurrency.Coins);
        // The mail's 150 coins cover the 100 price.
        Assert.True(coins >= 100);
        user.OpenJournal();
        user.Tap("Training_Decorate/Buttons/Coins");
        // The price is taken at the tap itself, before the wait lets the quest complete.
        Assert.Equal(coins - 100, Currency.GetCurrency(CrossCurrency.Coins));
        user.Wait(5);
        Assert.Equal(Quest.State.Complete, quest.Status);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AQuestsRewardOpensItsWindowAndPaysOnce()
    {
        using var user = new User();
        PlayIntoTheMeadow(user);
        int frendies = Currency.GetCurrency(CrossCurrency.Frendies);

        user.OpenJournal();
        user.Tap("Meadow_Clear/Buttons/Stars");
        user.Wait(3);
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("QuestRewardDialog"));
        // The reward of 10 friend points is paid as soon as the reward window opens.
        Assert.Equal(frendies + 10, Currency.GetCurrency(CrossCurrency.Frendies));
        user.Tap("QuestRewardDialog/Close");
        user.Wait(1);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("QuestRewardDialog"));

        // After a restart the quest is still complete, the points are not paid twice and the
        // window does not open again.
        user.Restart();
        Assert.Equal(Quest.State.Complete, QuestByName("Meadow_Clear").Status);
        Assert.Equal(frendies + 10, Currency.GetCurrency(CrossCurrency.Frendies));
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("QuestRewardDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AQuestPricedInFrendiesAsksBeforeTheKeyAndAcceptSpendsIt()
    {
        using var user = new User();
        ClearTheMeadow(user);
        user.StartLevel();
        user.WinLevelByDev();
        user.ContinueToGarden();
        // Stars in the progress holds the player's keys.
        int keys = StorageController.Instance.Progress.Stars;
        int frendies = Currency.GetCurrency(CrossCurrency.Frendies);

        user.OpenJournal();
        user.Tap("Meadow_Flowers/Buttons/Stars");
        user.Wait(1);
        // The quest also has a friend-point price, so Stars asks for confirmation first; Accept
        // spends one key and no friend points.
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("ConfirmUnlockQuestByKeysDialog"));
        user.Tap("ConfirmUnlockQuestByKeysDialog/Accept");
        user.Wait(3);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ConfirmUnlockQuestByKeysDialog"));
        Assert.Equal(keys - 1, StorageController.Instance.Progress.Stars);
        Assert.Equal(frendies, Currency.GetCurrency(CrossCurrency.Frendies));
        Assert.Equal(Quest.State.Complete, QuestByName("Meadow_Flowers").Status);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheFrendiesAQuestPaysBuyTheNextQuest()
    {
        using var user = new User();
        ClearTheMeadow(user);
        int keys = StorageController.Instance.Progress.Stars;
        // The meadow reward's 10 friend points are all the player has.
        Assert.Equal(10, Currency.GetCurrency(CrossCurrency.Frendies));

        user.OpenJournal();
        // The row shows the title, 1 key, 100 coins and 10 friend points.
        Assert.Contains("\"Sow the flowers\" \"1\" \"100\" \"10\"", user.Look());
        user.Tap("Meadow_Flowers/Buttons/Frendies");
        user.Wait(3);

        // Frendies spends all 10 points and leaves the keys as they were.
        Assert.Equal(0, Currency.GetCurrency(CrossCurrency.Frendies));
        Assert.Equal(keys, StorageController.Instance.Progress.Stars);
        Assert.Equal(Quest.State.Complete, QuestByName("Meadow_Flowers").Status);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheJournalAndTheSkinHintShowTexts()
    {
        using var user = new User();
        BuildTheGazebo(user);

        user.OpenJournal();
        string journal = user.Look();
        user.Tap("Training_Customize/Buttons/Free");
        user.Wait(3);
        user.Tap("Skin");
        user.Wait(1);
        string hint = user.Look();
        // Prints both texts to the test output.
        _out.WriteLine(journal + "\n" + hint);

        Assert.Contains("\"Choose the gazebo's look\"", journal);
        // No raw localisation key ending in ".Title" may show, and no raw "Gazebo_" id may show in
        // the hint.
        Assert.DoesNotContain(".Title\"", journal);
        Assert.Contains("\"Blue gazebo\"", hint);
        Assert.DoesNotContain("Gazebo_", hint);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheBirdSeederPricedInTheChristmasCurrencyCompletesByItsCurrencyButtonAndWithTooLittleShowsTheEvent()
    {
        using var user = new User();
        // The event's currency is on from the second start (the event's settings saved); then the bird seeder reached.
        Assert.True(user.Until(() => GameController.Instance.SpecialEvents.GetSpecialItemById("labrador").IsAvailable()));
        user.Restart();
        // Adds 5 of the event currency to a price of 10, so the first press falls short.
        user.SkipToTheBirdSeeder();
        Currency.AddCurrency(CrossCurrency.Christmas, 5);

        user.OpenJournal();
        Assert.Contains("\"10\"", user.Look());
        user.Tap("L1D3Q8BirdSeeder/Buttons/Currency");
        user.Wait(1);
        // The short press leaves the quest available, keeps the 5, and opens the event's dialog.
        Assert.Equal(Quest.State.Available, QuestByName("L1D3Q8BirdSeeder").Status);
        Assert.Equal(5, Currency.GetCurrency(CrossCurrency.Christmas));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("LabradorMainDialogValentinesDay"));
        user.Tap("LabradorMainDialogValentinesDay/Close");
        user.Wait(1);

        // Another 5 brings the total to the price, so the second press completes the quest.
        Currency.AddCurrency(CrossCurrency.Christmas, 5);
        user.Tap("L1D3Q8BirdSeeder/Buttons/Currency");
        user.Wait(3);

        Assert.NotEqual(Quest.State.Available, QuestByName("L1D3Q8BirdSeeder").Status);
        Assert.Equal(0, Currency.GetCurrency(CrossCurrency.Christmas));
        // The HUD's event currency counter shows "0" after the spend.
        Assert.Equal("0", UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").CCUpdater.transform.Find("Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Empty(user.Exceptions);
    }
}
