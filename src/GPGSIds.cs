/// <summary>
/// String identifiers for fifteen achievements and one levels leaderboard, one const per entry. The
/// field names repeat each entry's title in snake_case, and every value follows one uppercase
/// pattern ending in "_ID". As C# consts, these strings are compiled into each calling assembly.
/// Changing one therefore means rebuilding its users, and any place that matches on the string must
/// change with it.
/// </summary>
public static class GPGSIds
{
    public const string achievement_fruit_guru = "GPGS_ACHIEVEMENT_FRUIT_GURU_ID";
    public const string leaderboard_levels_leaderboard_how_many_match3_levels_completed = "GPGS_LEADERBOARD_LEVELS_ID";
    public const string achievement_tnt_barrel_destruction = "GPGS_ACHIEVEMENT_TNT_BARREL_DESTRUCTION_ID";
    public const string achievement_fruit_mix_blizzard = "GPGS_ACHIEVEMENT_FRUIT_MIX_BLIZZARD_ID";
    public const string achievement_yards_guru = "GPGS_ACHIEVEMENT_YARDS_GURU_ID";
    public const string achievement_secret_of_power = "GPGS_ACHIEVEMENT_SECRET_OF_POWER_ID";
    public const string achievement_great_start = "GPGS_ACHIEVEMENT_GREAT_START_ID";
    public const string achievement_pumpkins_attack = "GPGS_ACHIEVEMENT_PUMPKINS_ATTACK_ID";
    public const string achievement_watermelon_blast = "GPGS_ACHIEVEMENT_WATERMELON_BLAST_ID";
    public const string achievement_hammer_effect = "GPGS_ACHIEVEMENT_HAMMER_EFFECT_ID";
    public const string achievement_yards_helper = "GPGS_ACHIEVEMENT_YARDS_HELPER_ID";
    public const string achievement_fruit_expert = "GPGS_ACHIEVEMENT_FRUIT_EXPERT_ID";
    public const string achievement_fruit_talent = "GPGS_ACHIEVEMENT_FRUIT_TALENT_ID";
    public const string achievement_yards_master = "GPGS_ACHIEVEMENT_YARDS_MASTER_ID";
    public const string achievement_fruit_master = "GPGS_ACHIEVEMENT_FRUIT_MASTER_ID";
    public const string achievement_archeologist = "GPGS_ACHIEVEMENT_ARCHEOLOGIST_ID";
}
