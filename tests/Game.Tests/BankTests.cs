using UnityEngine;
using Xunit;

public class Issue22bTests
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
        Assert.Contains("\"1000\" \"0.99\" \"6000\" \"4.99\" \"3 3\" \"2.99\"", look);
        Assert.Empty(user.Exceptions);
    }
}
