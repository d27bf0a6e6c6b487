/*
 * Drives the game's economy through a fully started game: rewards parsed from JSON, booster
 * purchases, heart loss and recovery, unlimited lives, the store without payment, mail and the
 * roulette. EconomyWorld starts each test from a new User and exposes the live saved progress.
 * Tests set coins or hearts there directly and check the result through GameController. Time
 * checks move NextHeartRecoveryTime against the real clock, then step one frame so the controller
 * recalculates.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core;
using GameUtils;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The game started as the Player starts it, on a fresh device or the one at dataPath.
/// </summary>
internal static class EconomyWorld
{
    /// <summary>
    /// Constructing a User runs the whole start, passing the optional hook and data folder through;
    /// the controller singleton is ready afterwards.
    /// </summary>
    public static GameController Start(string dataPath = null, Action<User> beforeStart = null)
    {
        new User(beforeStart, dataPath);
        return GameController.Instance;
    }

    /// <summary>
    /// Reads go straight to the storage's live progress, so values written here are seen by the
    /// controllers.
    /// </summary>
    public static ProgressData Progress => StorageController.Instance.Progress;
}

public class EconomyTests
{
    [Fact]
    public void RewardsListFromJsonGrantsEachReward()
    {
        GameController gc = EconomyWorld.Start();
        // Starting from one heart lets the lives refill show as a jump to the cap.
        EconomyWorld.Progress.Hearts = 1;
        var json = SimpleJSON.JSONNode.Parse("[{\"id\":\"coins\",\"amount\":300},{\"id\":\"boosterswap\",\"amount\":2},{\"id\":\"livesrefill\",\"amount\":1}]").AsArray;

        var rewards = new RewardsList(json);
        rewards.ReceiveAllRewards();

        Assert.Equal(300, EconomyWorld.Progress.Coins);
        Assert.Equal(2, gc.GetBoosterCount(BoosterType.Swap));
        Assert.Equal(ResourceManager.GetGameSettings().maxHearts, gc.GetHearts());
        // Coins count at face value and each booster at its price; the lives refill adds nothing
        // to the total.
        Assert.Equal(300 + 2 * ResourceManager.GetGameSettings().GetBoosterPrice(BoosterType.Swap), rewards.GetTotalCoinsValue());
    }

    [Theory]
    [InlineData(1200, true)]
    [InlineData(1199, false)]
    public void BoostersAreBoughtOnlyWithEnoughCoins(int coins, bool bought)
    {
        GameController gc = EconomyWorld.Start();
        int price = ResourceManager.GetGameSettings().GetBoosterPrice(BoosterType.Broom);
        // At 600 per broom, 1200 coins are exactly enough for two and 1199 is one short.
        Assert.Equal(600, price);
        EconomyWorld.Progress.Coins = coins;

        Assert.Equal(bought, gc.TryBuyBoosters(BoosterType.Broom, 2));

        Assert.Equal(bought ? coins - 2 * price : coins, EconomyWorld.Progress.Coins);
        Assert.Equal(bought ? 2 : 0, gc.GetBoosterCount(BoosterType.Broom));
        // A bought booster is also recorded in the tally of bought boosters.
        Assert.Equal(bought ? 2 : 0, gc.GameResources.GetBoughtBoosters().TryGetValue(BoosterType.Broom, out int n) ? n : 0);
        // Using a booster succeeds only when one is held.
        Assert.Equal(bought, gc.UseBooster(BoosterType.Broom));
    }

    [Fact]
    public void LostHeartsRefillOneEachRecoveryTimeUpToTheCap()
    {
        GameController gc = EconomyWorld.Start();
        GameSettings settings = ResourceManager.GetGameSettings();
        // Losing three of five hearts leaves two once a frame has run.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(gc.TrySubstractHeart("test"));
        }
        EngineLoop.Step(1f);
        Assert.Equal(2, gc.GetHearts());
        Assert.True(gc.IsWaitingForNextHeart(out int fullAt));
        int now = DateTimeUtils.GetCurrentTime();
        // The ranges allow up to two seconds for the frame and the clock ticks since the loss.
        Assert.InRange(gc.GetHeartRecoveryTimeLeft(), settings.heartRecoveryTime - 2, settings.heartRecoveryTime);
        // Three missing hearts at one per recovery time put the full time three periods away.
        Assert.InRange(fullAt - now, 3 * settings.heartRecoveryTime - 2, 3 * settings.heartRecoveryTime);

        // An absence of a bit more than two recovery times: two hearts, the third still running.
        EconomyWorld.Progress.NextHeartRecoveryTime = now - settings.heartRecoveryTime - 10;
        EngineLoop.Step(1f);
        // The due time now lies recoveryTime+10 seconds back. One heart was due then and a second
        // 10 seconds ago, so 2 becomes 4 and the third has about recoveryTime-10 left.
        Assert.Equal(4, gc.GetHearts());
        Assert.InRange(gc.GetHeartRecoveryTimeLeft(), settings.heartRecoveryTime - 12, settings.heartRecoveryTime - 8);

        // Ten periods back covers every missing heart, so the count stops at maxHearts and no
        // timer runs.
        EconomyWorld.Progress.NextHeartRecoveryTime = now - 10 * settings.heartRecoveryTime;
        EngineLoop.Step(1f);
        Assert.Equal(settings.maxHearts, gc.GetHearts());
        Assert.False(gc.IsWaitingForNextHeart(out _));

        // A recovery time beyond the longest wait is pulled back to it.
        gc.TrySubstractHeart();
        EngineLoop.Step(1f);
        EconomyWorld.Progress.NextHeartRecoveryTime = now + 10 * settings.maxHeartRecoveryTime;
        EngineLoop.Step(1f);
        // The far-future time is clamped to maxHeartRecoveryTime instead of being left at ten
        // times it.
        Assert.InRange(gc.GetHeartRecoveryTimeLeft(), settings.maxHeartRecoveryTime - 2, settings.maxHeartRecoveryTime);
    }

    [Fact]
    public void HeartsAreCappedAndUnlimitedLivesKeepThem()
    {
        GameController gc = EconomyWorld.Start();
        EconomyWorld.Progress.Hearts = 3;
        // Adding four hearts to three stops at the cap.
        BaseReward.CreateRewardByType(RewardType.OneLiveRefill, 4).ReceiveReward();
        Assert.Equal(ResourceManager.GetGameSettings().maxHearts, gc.GetHearts());

        EconomyWorld.Progress.Hearts = 0;
        // With no hearts left, none can be taken.
        Assert.False(gc.TrySubstractHeart());
        BaseReward.CreateRewardByType(RewardType.InfiniteLives, 2).ReceiveReward();
        Assert.Equal(5, gc.GetHearts());
        // An amount of 2 gives 120 seconds, so it counts minutes; hearts are set to five.
        Assert.Equal(120, gc.GetTimeLeftNotLoseHearts());
        // While unlimited lives run, losing a heart is refused and the count is kept.
        Assert.False(gc.TrySubstractHeart());
        Assert.Equal(5, gc.GetHearts());

        // 130 frames of 1.01 seconds, about 131 seconds, outlast the 120.
        EngineLoop.Run(130, 1.01f);
        Assert.Equal(0, gc.GetTimeLeftNotLoseHearts());
        Assert.True(gc.TrySubstractHeart());
        Assert.Equal(4, gc.GetHearts());
    }

    /// <summary>
    /// The store as GameController.FullReset starts it, with the products of the game's data.
    /// </summary>
    private static IAPProduct StoreProduct(string key)
    {
        // The controller is rebuilt, the extra product data read and a SpecialOffersController set
        // before the payment system starts. The product must then be among those offered.
        IapController.CreateInstance(true);
        IapController iap = IapController.Instance;
        iap.ReadAdditionalProductsData();
        GameController.Instance.SpecialOffers = new SpecialOffersController();
        iap.InitializePaymentSystem();
        Assert.True(iap.IsInitialized());
        IAPProduct product = iap.ProductsStorage.GetItemByProductKey(key);
        Assert.Contains(product, iap.GetAvaliableProducts());
        return product;
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothing()
    {
        EconomyWorld.Start();
        IAPProduct product = StoreProduct("coins_pack_1");
        TXN_RESULT? result = null;

        // No payment completes here, so after a few frames the callback reports Error.
        IapController.Instance.BuyProductID(product, (p, r, key, id) => result = r);
        EngineLoop.Run(3);

        Assert.Equal(TXN_RESULT.Error, result);
        Assert.Equal(0, EconomyWorld.Progress.Coins);
        // Nothing was granted, and IsDepositor stays false.
        Assert.False(StorageController.Instance.IAPHistory.IsDepositor());
    }

    [Fact]
    public void MailIsClaimedOnceForItsRewards()
    {
        GameController gc = EconomyWorld.Start();
        // The welcome quest sent its mail as the garden showed.
        Mail mail = gc.MailSystem.GetMailById("welcome");
        Assert.Equal(new[] { "welcome" }, gc.MailSystem.GetMailIds());

        // The second claim of the same mail must grant nothing more.
        gc.MailSystem.ClaimMail(mail);
        gc.MailSystem.ClaimMail(mail);

        // 150 coins and one swap booster are the welcome mail's whole reward, given only once.
        Assert.Equal(150, EconomyWorld.Progress.Coins);
        Assert.Equal(1, gc.GetBoosterCount(BoosterType.Swap));
        Assert.Empty(gc.MailSystem.GetMailIds());
    }

    [Fact]
    public void RouletteSpinsOnlyWithAFreeSpinAndGivesGiftSpinsUpToItsLimit()
    {
        GameController gc = EconomyWorld.Start();
        Roulette wheel = gc.Roulette.GetRouletteById("r1");

        // With no free spin, the spin is refused.
        Assert.False(gc.Roulette.Spin(wheel, out _));
        // A gift spin is given once; the second request hits the limit.
        Assert.True(gc.Roulette.GetGiftSpin(wheel));
        Assert.False(gc.Roulette.GetGiftSpin(wheel));
        Assert.Equal(1, gc.Roulette.GetFreeSpinsCount(wheel));

        Assert.True(gc.Roulette.Spin(wheel, out RouletteSector sector));
        // The wheel's sectors give coins or boosters.
        GameSettings settings = ResourceManager.GetGameSettings();
        int received = EconomyWorld.Progress.Coins + gc.GetBoosterCount(BoosterType.Swap) * settings.GetBoosterPrice(BoosterType.Swap)
            + gc.GetBoosterCount(BoosterType.Broom) * settings.GetBoosterPrice(BoosterType.Broom);
        Assert.True(received > 0);
        // Everything started at zero, so the coins plus boosters valued at their prices must equal
        // the sector's coin value. Everything the sector gave is therefore coins or these
        // boosters.
        Assert.Equal(sector.GetRewardList().GetTotalCoinsValue(), received);
        Assert.False(gc.Roulette.GetGiftSpin(wheel));
        // The one spin was used up.
        Assert.False(gc.Roulette.Spin(wheel, out _));
    }
}
