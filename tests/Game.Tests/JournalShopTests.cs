using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class Issue20bTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static JournalDialog Journal => Dialogs.GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);

    private static Building Bench => GameController.Instance.Locations.GetBuildingByName("Bench");

    private static void OpenShop(User user)
    {
        user.Tap("Journal");
        user.Wait(1);
        // The row's spawn brings the coins tutorial, closed by a tap.
        user.Tap("Next");
        user.Tap("TabButtons/Shop");
    }

    [Fact]
    public void TheBenchBoughtWithCoinsFromTheShopTabIsConfirmedPaidAndCelebrated()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 150;
        OpenShop(user);
        Assert.Contains("\"20\"", user.Look());

        user.Tap("bench/Price");
        user.Wait(1);
        var confirm = Dialogs.GetDialogByName<BaseDialog>("ConfirmPurchaseDialog");
        Assert.NotNull(confirm);
        Assert.Equal("bench", confirm.transform.Find("Lot").GetComponent<UnityEngine.UI.Image>().sprite.name);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);

        Assert.Equal(130, StorageController.Instance.Progress.Coins);
        Assert.False(GameController.Instance.MagicBox.GetShopElementById("bench").Locked);
        Assert.Equal(Building.State.Customizeable, Bench.CurrentState);
        Assert.Equal("bench_wood", Bench.CurrentSkin);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ConfirmPurchaseDialog"));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("FullscreenEffectDialog"));
        user.Tap("FullscreenEffectDialog/Close");
        user.Wait(1);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("FullscreenEffectDialog"));
        // The bench's skin now shows on the shelf, at its price.
        Assert.True(Journal.IsMyShopTabOpened);
        Assert.Contains("\"30\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheBenchSkinBoughtFromTheShopTabShowsAndStaysBoughtAfterARestart()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 100;
        GameController.Instance.MyShop.UnlockLotSilent("bench");
        OpenShop(user);

        user.Tap("bench_stone/Price");
        user.Wait(1);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);
        Assert.Equal(70, StorageController.Instance.Progress.Coins);
        Assert.Equal("bench_stone", Bench.CurrentSkin);
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("FullscreenEffectDialog"));
        user.Tap("FullscreenEffectDialog/Close");

        user.Restart();
        Assert.False(GameController.Instance.MagicBox.GetShopElementById("bench_stone").Locked);
        Assert.Equal("bench_stone", Bench.CurrentSkin);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TooFewCoinsForALotOpenTheBank()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 10;
        OpenShop(user);

        user.Tap("bench/Price");
        user.Wait(1);

        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").gameObject.activeInHierarchy);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ConfirmPurchaseDialog"));
        Assert.Equal(10, StorageController.Instance.Progress.Coins);
        Assert.True(GameController.Instance.MagicBox.GetShopElementById("bench").Locked);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheHistoryPhotosTabShowsThePhotoLockedUntilItsFragmentsAreUnlocked()
    {
        using var user = new User();
        user.Tap("Journal");
        user.Wait(1);
        user.Tap("Next");

        user.Tap("TabButtons/HistoryPhotos");
        Transform photo = Journal.transform.Find("Tabs/HistoryPhotos/Root").Cast<Transform>().Single();
        Assert.True(photo.Find("Lock").gameObject.activeSelf);
        Assert.DoesNotContain("The garden long ago", user.Look());

        HistoricalPhoto history = GameController.Instance.Journal.GetAllHistoricalPhotos().Single();
        GameController.Instance.Journal.UnlockPhotoFragments(history.fragments.ToList());
        user.Tap("TabButtons/Quests");
        user.Tap("TabButtons/HistoryPhotos");

        Assert.False(photo.Find("Lock").gameObject.activeSelf);
        Assert.True(photo.Find("Image").gameObject.activeSelf);
        string screen = user.Look();
        Assert.Contains("The garden long ago", screen);
        Assert.Contains("Collect the pieces to see the garden as it once was.", screen);
        Assert.Empty(user.Exceptions);
    }
}
