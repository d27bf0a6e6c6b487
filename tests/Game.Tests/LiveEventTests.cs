using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// The special events the server stand-in serves (labrador, line, piggy bank), reached with taps from the garden.
public class LiveEventTests
{
    private static GameController Game => GameController.Instance;

    private static SpecialEventItem Event(string id) => Game.SpecialEvents.GetSpecialItemById(id);

    [Theory]
    [InlineData("Labrador", "LabradorMainDialogValentinesDay", "Valentine's Day with the Labrador")]
    [InlineData("LineEvent", "DetailRewardDialogForEvent", "The line event")]
    [InlineData("PiggyBank", "PiggyBankDialog", "Piggy bank")]
    public void EachEventShowsItsIconWhoseTapOpensItsDialog(string icon, string dialog, string title)
    {
        using var user = new User();
        Assert.True(user.Until(() => user.Look().Contains("[" + icon + "]")));

        user.Tap(icon);
        string screen = user.Look();
        user.Tap(dialog + "/Close");
        user.Wait(1);

        Assert.Contains("\"" + title + "\"", screen);
        Assert.Null(ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(dialog));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelCountsForEachEventAndOpensTheLabradorAndLineWindowsInTheGarden()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("line").IsAvailable() && Event("labrador").IsAvailable() && Event("piggybank").IsAvailable()));
        // A reward part pays for the level before the one won, so the first window comes with the second level.
        StorageController.Instance.Progress.Match3Level = 2;

        user.StartLevel();
        user.WinLevel();
        // The journal comes first after a won level.
        user.ContinueToGarden();
        string labrador = user.Look();
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        string line = user.Look();
        user.Tap("LineEventWindow/Reward1");
        user.Wait(1);
        string detail = user.Look();
        user.Tap("DetailRewardDialog/Close");
        user.Tap("LineEventWindow/Close");
        user.Wait(1);

        Assert.Contains("\"Valentine's Day with the Labrador\"", labrador);
        Assert.Equal(1, Event("labrador").GetPart<RewardPart>().LasLevelGift);
        // The line's level label shows the one level won; its first chest (100 coins) waits at 3.
        Assert.Contains("\"The line event\" \"1\" \"3\" \"6\"", line);
        Assert.Equal(1, Event("line").GetPart<LineEventPart>().ProgressLevels);
        Assert.Contains("\"100\"", detail);
        Assert.Equal(1, Event("piggybank").GetPart<RewardForNLevelsPart>().Progress);
        Assert.False(UIMainController.Instance.GetWindow<UILineEventWindow>("LineEventWindow").IsWindowVisible());
        Assert.Empty(user.Exceptions);
    }
}
