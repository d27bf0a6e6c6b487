/*
 * Data holder for a shop item id, its type and the currency spent.
 */
namespace GameUtils
{
    public class ShopParams
    {
        public string itemId;
        public CurrencyParams currencyParams;

        public ShopElementType itemType;
    }
}
