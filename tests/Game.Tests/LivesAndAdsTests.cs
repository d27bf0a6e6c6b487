/*
 * Opens the lives, ads and reward dialogs from the garden's buttons, or directly through the
 * dialog manager, and checks what each one shows and pays. Open finds whichever dialog of a type
 * is currently open and visible, and WatchAd is the shared path from an ad button through watching
 * to closing the reward. The ad tests count on a new user's coins and ad views starting from the
 * values their assertions imply. After three watches the ad row must turn into a countdown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Lives, ads and the reward screens, reached with taps from the garden.
public class LivesAndAdsTests
{
    /// <summary>
    /// Returns the first dialog of type T that is both marked opened and active in the hierarchy,
    /// or null when none is. The tests assert null after a close.
    /// </summary>
    private static T Open<T>() where T : BaseDialog =>
        Object.FindObjectsOfType<T>().FirstOrDefault(x => x.IsOpened && x.gameObject.activeInHierarchy);

    // An ad watched from its row's button (the garden's, unless another is named), its reward closed.
    private static void WatchAd(User user, string adButton = "watchAdElementWithTimer/button")
    {
        // The row's button opens the rewarded video dialog, Watch pays the reward, and closing the
        // reward leaves the garden ready for the next watch.
        user.Tap(adButton);
        user.Tap("RewardedVideoDialog/Watch");
        user.Tap("RewardReceivedDialog/Close");
        user.Wait(1);
    }

    [Fact]
    public void HeartsButtonOpensLivesDialogWithSendAndAsk()
    {
        using var user = new User();

        user.Tap("Hearts");

        Assert.NotNull(Open<LivesDialog>());
        string screen = user.Look();
        Assert.Contains("[Send]", screen);
        Assert.Contains("[Ask]", screen);
        // At full hearts the lives ad is not offered.
        Assert.DoesNotContain("[Watch]", screen);
        user.Tap("LivesDialog/Close");
        user.Wait(1);
        Assert.Null(Open<LivesDialog>());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void GardenAdElementOpensRewardedVideoAndWatchingGivesItsCoinsWithSoundBackOn()
    {
        using var user = new User();
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

        user.Tap("watchAdElementWithTimer/button");
        Assert.NotNull(Open<RewardedVideoDialog>());
        Assert.Contains("\"25\"", user.Look());

        user.Tap("RewardedVideoDialog/Watch");

        // One watch pays 25 coins, turns the music back on, clears the current ad unit and counts
        // one ad view.
        Assert.Equal(coins + 25, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.NotNull(Open<RewardReceivedDialog>());
        Assert.False(AudioManager.Instance.gameMusic.mute);
        Assert.Null(GameController.Instance.Ads.CurrentUnit);
        Assert.Equal(1, StorageController.Instance.Progress.AdsViews);

        user.Tap("RewardReceivedDialog/Close");
        user.Wait(1);
        Assert.Null(Open<RewardReceivedDialog>());
        // After the reward closes, the garden's coin counter shows the new total.
        Assert.Equal((coins + 25).ToString(), UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").coinsCountTextElement.text);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void GardenAdCapThenShowsItsTimer()
    {
        using var user = new User();

        for (int i = 0; i < 3; i++)
        {
            WatchAd(user);
        }

        var element = Object.FindObjectsOfType<UIAdsElement>().Single(x => x.name == "watchAdElementWithTimer");
        Assert.True(element.gameObject.activeInHierarchy);
        Assert.False(element.transform.Find("button").GetComponent<Button>().interactable);
        // The timer text is minutes and seconds with an optional hours part, for example 04:59 or
        // 1:04:59.
        Assert.Matches(new Regex(@"^(\d+:)?\d\d:\d\d$"), element.transform.Find("textElement").GetComponent<TMP_Text>().text);
        user.Tap("watchAdElementWithTimer/button");
        Assert.Null(Open<RewardedVideoDialog>());
        // Three watches at 25 coins each give 75. Equality here means a new user starts with no
        // coins and the fourth tap paid nothing.
        Assert.Equal(75, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void JournalAdPastTheTrainingPaysItsCoinsUpToItsCapThenItsRowShowsItsTimer()
    {
        using var user = new User();
        user.SkipToTheBirdSeeder();
        user.OpenJournal();
        int coins = StorageController.Instance.Progress.Coins;

        for (int i = 0; i < 3; i++)
        {
            WatchAd(user, "Root/Ads");
        }
        // The quests' tab shows the row anew.
        user.Tap("TabButtons/Quests");

        var element = Object.FindObjectsOfType<UIAdsElement>().Single(x => x.name == "Ads");
        Assert.False(element.GetComponent<Button>().interactable);
        Assert.Matches(new Regex(@"^(\d+:)?\d\d:\d\d$"), element.transform.Find("Text").GetComponent<TMP_Text>().text);
        user.Tap("Root/Ads");
        Assert.Null(Open<RewardedVideoDialog>());
        // The journal's ad also pays 25 a watch and stops after three, so the total is 75 on top
        // of the coins at the start.
        Assert.Equal(coins + 75, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LivesDialogAskOpensTheFriendsListToAskForLives()
    {
        using var user = new User();

        user.Tap("Hearts");
        user.Tap("LivesDialog/Ask");
        // The friends list loads before its texts are shown, so the test waits for the Loading
        // object to hide.
        user.Until(() => !Open<AskSendLifesDialog>().transform.Find("Loading").gameObject.activeSelf);

        Assert.Null(Open<LivesDialog>());
        string screen = user.Look();
        Assert.Contains("\"Ask for lives\"", screen);
        Assert.Contains("\"Invite friends to play and send each other lives.\"", screen);
        user.Tap("AskSendLifesDialog/Close");
        user.Wait(1);
        Assert.Null(Open<AskSendLifesDialog>());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void HeartsNotificationOpensTheInboxWithAFreeSpin()
    {
        using var user = new User();
        StorageController.Instance.SavesData.Roulette.AddFreeSpin("r1");
        // Storage changes do not redraw the windows by themselves, so the roulette update is sent
        // to the active windows before the tap.
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.RouletteUpdated });

        user.Tap("heartsNotificationElement");

        var inbox = Open<LivesInboxDialog>();
        Assert.NotNull(inbox);
        // Only active messages are counted, so the one free spin must give exactly one visible
        // roulette message.
        Assert.Single(inbox.GetComponentsInChildren<UIRouletteInboxMessage>().Where(x => x.gameObject.activeInHierarchy));
        user.Tap("LivesInboxDialog/Close");
        user.Wait(1);
        Assert.Null(Open<LivesInboxDialog>());
        Assert.Empty(user.Exceptions);
    }

    // Below full hearts the hearts button opens MoreLivesDialog, a LivesDialog; at none it offers the lives ad.
    [Fact]
    public void HeartsButtonAtNoHeartsOffersTheLivesAdWhichGivesAHeartAndShowsIt()
    {
        using var user = new User();
        StorageController.Instance.Progress.Hearts = 0;
        user.Tap("Hearts");

        user.Tap("MoreLivesDialog/Watch");

        // Watching the lives ad gives one heart. The reward dialog shows its Lives part with 1 and
        // records that the view was for lives before a level.
        Assert.Equal(1, StorageController.Instance.Progress.Hearts);
        var dialog = Open<RewardReceivedDialog>();
        Assert.NotNull(dialog);
        Assert.True(dialog.transform.Find("Lives").gameObject.activeSelf);
        Assert.Equal("1", dialog.transform.Find("Lives/Amount").GetComponent<TMP_Text>().text);
        Assert.True(GameController.Instance.Ads.AdViewForLivesBeforeLevel);
        Assert.False(AudioManager.Instance.gameMusic.mute);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheAdButtonsTextTakesItsStyle()
    {
        using var user = new User();
        var text = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").transform.Find("watchAdElementWithTimer/textElement").GetComponent<TMP_Text>();

        Assert.Contains("\"Watch\"", user.Look());
        // The text's colour must equal the colour of the WatchAdActive style. The extra check
        // against white catches a style that never got applied.
        Assert.Equal(((TextStyleColor)ResourceManager.GetResource<TextStyleBase>("TextStyles/StylesTemplates", "WatchAdActive")).color, text.color);
        Assert.NotEqual(Color.white, text.color);
        // No logged line may start with the message the style code writes when a style is null.
        Assert.DoesNotContain(user.Log, l => l.StartsWith("STYLE IS NULL"));
        Assert.Empty(user.Exceptions);
    }

    // Rule test: the quest and tournament screens that open these are not reached here.
    [Fact]
    public void QuestRewardAndDetailRewardDialogsListTheirRewards()
    {
        using var user = new User();
        var rewards = new RewardsList(new[] { new RewardData { type = RewardType.Coins, amount = 100 }, new RewardData { type = RewardType.BoosterSwap, amount = 2 } });
        var dialogs = ManagerLocator.Get<IDialogManager>();

        // The dialogs are opened straight through the manager with their data. One item is
        // expected for each of the two rewards.
        dialogs.Open<BaseDialog>("QuestRewardDialog", null, rewards);
        Assert.Equal(2, Open<QuestRewardDialog>().GetComponentsInChildren<UIRewardItem>().Length);
        user.Tap("QuestRewardDialog/Close");
        user.Wait(1);
        var point = Object.FindObjectsOfType<RectTransform>().First(x => x.name == "Hearts");
        // The detail dialog takes the garden's Hearts RectTransform as its second argument, and
        // its single 5-coin reward must appear on screen.
        dialogs.Open<BaseDialog>("DetailRewardDialog", null, new M3TournamentReward { rewards = new[] { new RewardData { type = RewardType.Coins, amount = 5 } } }, point);

        Assert.Null(Open<QuestRewardDialog>());
        Assert.Contains("\"5\"", user.Look());
        user.Tap("DetailRewardDialog/Close");
        Assert.Empty(user.Exceptions);
    }
}
