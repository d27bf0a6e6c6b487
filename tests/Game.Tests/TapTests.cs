using Xunit;

// The user's taps on the garden's shipped buttons, as the Player passes them on.
public class TapTests
{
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
