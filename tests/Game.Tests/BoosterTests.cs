using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

// Boosters of the level window: bought with coins, the bank when coins are short, the info of a locked
// one, and the one unlocked by a won level with its tutorial.
public class Issue13Tests
{
    private static GameController Game => GameController.Instance;

    private static int Coins => Game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

    // The level window for this level, opened from the garden's Play.
    private static void OpenLevelWindow(User user, int level)
    {
        StorageController.Instance.Progress.Match3Level = level;
        user.Tap("Play");
        Assert.True(ManagerLocator.Get<IDialogManager>().GetStaticDialog<Match3LevelDialog>("Match3LevelDialog").IsOpened);
    }

    private static BaseDialog Dialog(string name) => ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(name);

    [Fact]
    public void BoosterBoughtWithEnoughCoinsIsAddedAndTheCoinsTaken()
    {
        using var user = new User();
        OpenLevelWindow(user, 3);
        Game.CurrencyGetter.FindForCoins().AddCoins(1000);

        user.Tap("TwoBombs");
        string look = user.Look();
        Assert.Contains("\"Two Bombs\"", look);
        Assert.Contains("\"900\"", look);
        user.Tap("Buy");

        Assert.Equal(3, Game.GetBoosterCount(BoosterType.DoubleIcecream));
        Assert.Equal(100, Coins);
        Assert.True(Game.IsBoosterSelected(BoosterType.DoubleIcecream));
        Assert.Null(Dialog("BuyBoosterDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void BoosterBoughtWithTooFewCoinsOpensTheBank()
    {
        using var user = new User();
        OpenLevelWindow(user, 3);
        int coins = Coins;
        Assert.True(coins < 900);

        user.Tap("TwoBombs");
        user.Tap("Buy");

        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").IsWindowCompletelyOpen());
        Assert.Equal(0, Game.GetBoosterCount(BoosterType.DoubleIcecream));
        Assert.Equal(coins, Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LockedBoosterShowsItsInfo()
    {
        using var user = new User();
        OpenLevelWindow(user, 1);
        Assert.DoesNotContain("[TwoBombs]", user.Look());

        user.Tap("TwoBombs/Locked");

        Assert.NotNull(Dialog("BoosterInfoDialog"));
        string look = user.Look();
        Assert.Contains("\"Two Bombs\"", look);
        Assert.Contains("\"Opens at level 3.\"", look);
        user.Tap("Close");
        Assert.Null(Dialog("BoosterInfoDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void WonLevelThatUnlocksABoosterShowsItsTutorialAndItsButton()
    {
        using var user = new User();
        OpenLevelWindow(user, 2);
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2);
        for (int i = 0; i < 12 && !Match3Engine.SessionAssistant.logic.IsFinished; i++)
        {
            // Three of a goal's colour lined up by the drag.
            string colour = i % 2 == 0 ? "1" : "2";
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", colour + colour + "0" + colour + "33");
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }
        user.Wait(20);
        user.Tap("Continue");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        Assert.Equal(3, Game.CurrentMatch3Getter.GetMatch3Level());
        // The won key opened the journal on the quest it pays for, with its coins tutorial.
        user.Tap("Next");
        user.Tap("JournalDialog/Close");
        user.Wait(1);

        user.Tap("Play");
        Assert.Contains("\"A new booster! Tap it to use it.\"", user.Look());
        user.Tap("Booster");
        user.Wait(2);

        Assert.Contains("[TwoBombs]", user.Look());
        Assert.Equal(3, Game.GetBoosterCount(BoosterType.DoubleIcecream));
        Assert.True(Game.IsBoosterSelected(BoosterType.DoubleIcecream));
        Assert.Null(Dialog("GameFUEDialog"));
        Assert.Empty(user.Exceptions);
    }
}
