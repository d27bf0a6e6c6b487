/*
 * Opens the bank through taps on the coins counter and checks each product's amount and price
 * twice. It reads them once in the text returned by Look and once in the cells found by product
 * key under CoinsTab/Products of the BankPopup window. The purchase test sets the receipt that the
 * billing side hands out, buys boosters_pack and follows the success and animation dialogs it
 * opens.
 */
using UnityEngine;
using Xunit;

// The bank: its products and prices, and a paid purchase.
public class BankTests
{
    [Fact]
    public void TheBanksCoinsTabShowsEachProductsAmountAndPrice()
    {
        using var user = new User();
        user.Tap("Coins");
        user.Tap("ShowCoins");
        string look = user.Look();
        Transform cells = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").transform.Find("CoinsTab/Products");
        // The store data: coins_pack_1 1000 coins 0.99, coins_pack_2 6000 coins 4.99, boosters_pack 3 swaps and 3 brooms 2.99.
        foreach (var (key, amount, price) in new[] { ("coins_pack_1", "1000", "0.99"), ("coins_pack_2", "6000", "4.99"), ("boosters_pack", "3 3", "2.99") })
        {
            Assert.Contains($"[{key}]", look);
            UIProductBase cell = cells.Find(key).GetComponent<UIProductBase>();
            Assert.Equal(amount, cell.amountTextElement.text);
            Assert.Equal(price, cell.priceTextElement.text);
        }
        // The values are checked as one run in this order, so the cells must be listed as
        // coins_pack_1, coins_pack_2, boosters_pack.
        Assert.Contains("\"1000\" \"0.99\" \"6000\" \"4.99\" \"3 3\" \"2.99\"", look);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void APaidPurchaseShowsSuccessDialogAndItsAnimation()
    {
        using var user = new User();
        // The test pays: the billing stand-in hands out this receipt.
        UnityEngine.Purchasing.UnityPurchasing.StandInPurchaseReceipt =
            "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\",\"Payload\":\"{\\\"json\\\":\\\"{\\\\\\\"orderId\\\\\\\":\\\\\\\"o1\\\\\\\"}\\\",\\\"signature\\\":\\\"s\\\"}\"}";
        // The swap count is read before the purchase, so the check can expect exactly three more,
        // the pack's swap amount.
        int swaps = GameController.Instance.GetBoosterCount(BoosterType.Swap);
        user.Tap("Coins");
        user.Tap("ShowCoins");
        // The last cell: boosters_pack, 2.99.
        Assert.Contains("\"2.99\"", user.Look());
        user.Tap("boosters_pack");
        var dialogs = ManagerLocator.Get<IDialogManager>();
        // Until returns whether the condition came true, so a purchase that never completes fails
        // here instead of at the count check.
        Assert.True(user.Until(() => dialogs.GetDialogByName<BaseDialog>("SuccessDialog") != null));
        Assert.Equal(swaps + 3, GameController.Instance.GetBoosterCount(BoosterType.Swap));

        user.Tap("SuccessDialog/Close");
        Assert.NotNull(dialogs.GetDialogByName<BaseDialog>("ReceivePurchaseAnimationDialog"));
        user.Wait(3);
        Assert.Null(dialogs.GetDialogByName<BaseDialog>("ReceivePurchaseAnimationDialog"));
        Assert.Empty(user.Exceptions);
    }
}
