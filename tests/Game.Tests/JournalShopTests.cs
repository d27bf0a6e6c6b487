/*
 * Plays the journal's shop as the player does, by tapping named UI objects through User, and then
 * checks coins, lot locks, building state and skins. Dialogs and Bench look up live objects on
 * each use, so they stay correct after a restart. Purchases go through a confirm dialog and, once
 * paid, a fullscreen effect dialog that is closed before the next step.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Xunit;

// The journal's shop tab: lots and their skins bought with coins, and a lot bought there tapped in the garden.
public class JournalShopTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static Building Bench => GameController.Instance.Locations.GetBuildingByName("Bench");

    private static void OpenShop(User user)
    {
        user.OpenJournal();
        user.Tap("TabButtons/Shop");
    }

    [Fact]
    public void TheBenchBoughtWithCoinsFromTheShopTabIsConfirmedPaidCelebratedAndTappedInTheGardenOpensItsCustomization()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 150;
        OpenShop(user);
        // Look lists on-screen texts in quotes; the bench's price of 20 is shown.
        Assert.Contains("\"20\"", user.Look());

        user.Tap("bench/Price");
        // The waits let dialogs open and close before the next check.
        user.Wait(1);
        var confirm = Dialogs.GetDialogByName<BaseDialog>("ConfirmPurchaseDialog");
        Assert.NotNull(confirm);
        Assert.Equal("bench", confirm.transform.Find("Lot").GetComponent<UnityEngine.UI.Image>().sprite.name);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);

        // 150 minus 20 leaves 130; the lot unlocks and the bench becomes customizable in its first
        // skin.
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
        Assert.True(QuestAndJournalTests.Journal.IsMyShopTabOpened);
        // 30 is the price of the bench's skin, now on the shelf.
        Assert.Contains("\"30\"", user.Look());

        // In the garden, the bench tapped opens its customization, with that skin at its price.
        user.Tap("JournalDialog/Close");
        user.Wait(1);
        Assert.Contains("[Bench]", user.Look());
        user.Tap("Bench");
        user.Wait(1);
        Assert.True(Dialogs.GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog").IsOpened);
        Assert.Contains("\"30\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ALotThatCanBeBoughtSinceTheLastVisitRaisesTheShopsBadge()
    {
        using var user = new User();
        OpenShop(user);
        user.Tap("JournalDialog/Close");
        // Visiting the shop tab cleared the new-item flag.
        Assert.False(StorageController.Instance.Progress.CheckUINotificationFlags(UINotificationsFlags.NewShopItem));

        // The gardener's skin can be bought once the first building is done.
        QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status = Quest.State.Complete;
        // Winning a level and returning to the garden is what raises the flag for the newly
        // buyable lot.
        user.StartLevel();
        user.WinLevelByDev();
        user.ContinueToGarden();

        Assert.True(StorageController.Instance.Progress.CheckUINotificationFlags(UINotificationsFlags.NewShopItem));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheBenchSkinBoughtFromTheShopTabShowsAndStaysBoughtAfterARestart()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 100;
        // Unlocking the bench silently puts its skins on the shelf without spending coins or
        // showing effects.
        GameController.Instance.MyShop.UnlockLotSilent("bench");
        OpenShop(user);

        user.Tap("bench_stone/Price");
        user.Wait(1);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);
        // The stone skin costs 30, so 100 leaves 70, and the skin is applied at once.
        Assert.Equal(70, StorageController.Instance.Progress.Coins);
        Assert.Equal("bench_stone", Bench.CurrentSkin);
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("FullscreenEffectDialog"));
        user.Tap("FullscreenEffectDialog/Close");

        user.Restart();
        // The restart reloads from the save, so both checks must come from stored progress.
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

        // 10 coins are below the bench's 20, so the bank opens instead of the confirm dialog and
        // nothing changes.
        user.Tap("bench/Price");
        user.Wait(1);

        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").gameObject.activeInHierarchy);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ConfirmPurchaseDialog"));
        Assert.Equal(10, StorageController.Instance.Progress.Coins);
        Assert.True(GameController.Instance.MagicBox.GetShopElementById("bench").Locked);
        Assert.Empty(user.Exceptions);
    }
}
