/// <summary>
/// Twenty-two string keys, most starting with "dc_", one per first-use step or feature. The
/// exceptions are DC_GARDEN, "infinite_lives" and FUE_ROULETTE_ID, which holds "r1". They are C#
/// const fields, so each value is copied into every assembly that uses it at compile time. Changing
/// a value therefore needs those callers rebuilt, and any stored data that holds the old string
/// stops matching it.
/// </summary>
public static class FUEConstants
{
    public const string FUE_DC_CRAFT = "dc_craft";
    public const string DC_GARDEN = "DCH_GRD_WAT";
    public const string FUE_SHOP_ENABLE = "dc_shop";
    public const string FUE_SHOP_FIRSTBUY = "dc_shop_step3";
    public const string FUE_LEVEL_WITHSTARS = "dc_levelStar";
    public const string FUE_QUEST_BY_COINS = "dc_quest_by_coins";
    public const string FUE_QUEST_BY_FRENDIES = "dc_quest_by_frendies";
    public const string FUE_FRENDIES = "dc_frendies";
    public const string FUE_FRENDIES_PART2 = "dc_frendies_part2";
    public const string FUE_DAILY_BONUS = "dc_daily_bonus";
    public const string FUE_INFINITE_LIVES = "infinite_lives";
    public const string FUE_OUT_OF_MOVES = "dc_out_of_moves";
    public const string FUE_ROULETTE_ID = "r1";
    public const string FUE_COMPLETED_LEVEL_WINDOW = "dc_level_completed";
    public const string FUE_APPEAR = "dc_appear";
    public const string FUE_ENTER_MATCH3 = "dc_enter_match3";
    public const string FUE_CHEST = "dc_chest";
    public const string FUE_CHEST_CLOSE = "dc_chest_close";
    public const string FUE_DOG_FEED = "dc_dog_feed";
    public const string FUE_WIN = "dc_win";
    public const string FUE_DOG_WIN = "dc_dog_win";
    public const string FUE_INTERIOR_ICON = "dc_inter_icon";
}
