using Match3Engine;
using UnityEngine;
using Xunit;

// The user's input as the Player passes it on: taps on the shipped buttons and drags on the board.
public class TapTests
{
    [Fact]
    public void GardenPlayOpensTheLevelWindowWhosePlayStartsTheLevelAndADragSwapsTwoChips()
    {
        using var user = new User();
        var dialogs = ManagerLocator.Get<IDialogManager>();

        user.Tap("Play");
        Assert.True(dialogs.GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED).IsOpened);
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2f);
        Assert.True(SessionAssistant.Instance.isPlaying);
        user.Tap("Tap");
        Match3Tests.Paint(Match3Tests.Plain);
        Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
        int moves = SessionAssistant.Instance.MovesCount;

        user.Drag(2, 0, 3, 0);
        user.Wait(2f);

        Assert.Equal(moves - 1, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void MailIconOpensTheMailWhoseContinuePaysAndClosesIt()
    {
        using var user = new User();
        var game = GameController.Instance;
        int coins = game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
        game.MailSystem.AddMail("welcome");
        user.Wait(0.5f);

        user.Tap("Mail");
        var popup = UIMainController.Instance.GetWindow<UIBaseMailPopup>("MailPopup");
        Assert.True(popup.gameObject.activeInHierarchy);
        user.Tap("MailPopup/Button");
        user.Wait(3f);

        Assert.True(game.CurrencyGetter.GetCurrency(CrossCurrency.Coins) > coins);
        Assert.False(popup.gameObject.activeInHierarchy);
        Assert.Empty(game.MailSystem.GetMailIds());
    }

    [Fact]
    public void CoinsOpenTheBankAndJournalTheJournal()
    {
        using var user = new User();

        user.Tap("Coins");
        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").gameObject.activeInHierarchy);
        user.Tap("BankPopup/Close");
        user.Tap("Journal");

        Assert.True(ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL).IsOpened);
    }
}
