/*
 * Each test sets the stored Match3 level or the booster counts directly. It then opens the level
 * window through the garden's Play, taps booster buttons by object name, and checks counts, coins,
 * selection and which dialogs are open. The helpers read GameController.Instance on every access,
 * so they always reflect the current User's game. The TwoBombs button is counted as
 * BoosterType.DoubleIcecream, and Dynamite as TripleAndDouble.
 */
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

// Boosters of the level window: bought with coins, the bank when coins are short, the info of a locked
// one, and the one unlocked by a won level with its tutorial.
public class BoosterTests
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
        // The check of 100 coins below traces as 0 at start + 1000 - 900, so it relies on a new
        // game having no coins.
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
        // The start balance must be below the 900 price to reach the bank path; if a new game held
        // more coins, this assert fails first.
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
        // At level 1 the booster is locked, so no object named TwoBombs is listed, and the tap
        // below targets its Locked child.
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
        user.StartLevel(2);
        user.WinLevel();
        // The won key opens the journal on the quest it pays for.
        user.ContinueToGarden();
        // Winning level 2 must move the current level to 3, the level at which the info dialog
        // says TwoBombs opens.
        Assert.Equal(3, Game.CurrentMatch3Getter.GetMatch3Level());

        user.Tap("Play");
        Assert.Contains("\"A new booster! Tap it to use it.\"", user.Look());
        user.Tap("Booster");
        user.Wait(2);

        Assert.Contains("[TwoBombs]", user.Look());
        // A won unlock grants three boosters, the same count a purchase gives.
        Assert.Equal(3, Game.GetBoosterCount(BoosterType.DoubleIcecream));
        Assert.True(Game.IsBoosterSelected(BoosterType.DoubleIcecream));
        Assert.Null(Dialog("GameFUEDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void BoostersPickedInTheLevelWindowAreTakenIntoTheLevelOnce()
    {
        using var user = new User();
        Game.AddBooster(BoosterType.DoubleIcecream, 3);
        Game.AddBooster(BoosterType.TripleAndDouble, 3);
        OpenLevelWindow(user, 12);
        user.Tap("TwoBombs");
        user.Tap("Dynamite");

        user.Tap("Match3LevelDialog/Play");
        user.LevelStarted();

        // Sorted, the radii must be 1, 1, 2, and with each count dropping from 3 to 2, each picked
        // booster is spent once for this level.
        var radii = Match3Engine.FieldAssistant.Instance.GetChips<Match3Engine.Bomb>().Select(b => b.Radius).OrderBy(r => r);
        Assert.Equal(new[] { 1, 1, 2 }, radii);
        Assert.Equal(2, Game.GetBoosterCount(BoosterType.DoubleIcecream));
        Assert.Equal(2, Game.GetBoosterCount(BoosterType.TripleAndDouble));
        Assert.False(Game.IsBoosterSelected(BoosterType.DoubleIcecream));
        user.WinLevelByDev();
        // The won level must log BoostsBeforeLvl=2, the number of boosters taken in, matched
        // anywhere in a line.
        Assert.Contains(user.Log, l => l.Contains("BoostsBeforeLvl=2"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LevelStartedWithNoBoosterPickedSpendsNone()
    {
        using var user = new User();
        Game.AddBooster(BoosterType.DoubleIcecream, 3);

        user.StartLevel(12);

        Assert.Empty(Match3Engine.FieldAssistant.Instance.GetChips<Match3Engine.Bomb>());
        Assert.Equal(3, Game.GetBoosterCount(BoosterType.DoubleIcecream));
    }
}
