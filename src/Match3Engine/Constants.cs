/*
 * Central table of string keys, numeric tunings and a few shared static values for the match-3
 * engine; nothing here runs logic. Chip, substrate, effect, animation and sound names are plain
 * strings, so a consumer that compares or loads by name needs the exact value, character for
 * character. Several animation constants share one value and can't be told apart by value alone.
 * The numeric block covers render order, slot geometry, bomb limits, box levels, bottle fill
 * speeds and gravity speeds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Const values are compiled into every caller, so changing one needs a rebuild of any assembly
    /// that uses it; the static fields near the end are read at run time instead.
    /// </summary>
    public static class Constants
    {
        #region Chip names

        /// <summary>
        /// Each value is the name string for one kind of element. Identifiers and values don't
        /// always agree, as with JAM and POPCORN_BAG below, so search by value when tracing where a
        /// name is used.
        /// </summary>
        public const string EMPTY_SLOT = "SlotEmpty";

        public const string WATER = "Water";

        public const string PHOTO = "Photo";

        public const string FIELD_BORDER = "FieldBorder";

        // -------- Chips --------
        public const string BERRY = "Berry";
        /// <summary>
        /// This is a separate value from BERRY, so code that checks one name does not match the
        /// other.
        /// </summary>
        public const string BERRYWS = "BerryWS"; // Berry without shader
        public const string RAINBOW = "Rainbow";
        public const string BOMB = "Bomb_R";
        public const string BOMB_ROCKET = "Bomb_Rocket";
        public const string ROCKET = "Rocket";

        // -------- Substrates --------
        public const string WALL = "Wall";
        public const string GRASS = "Grass";
        public const string BLOCK = "Block";
        public const string COLOR_BLOCK = "ColorBlock";
        public const string STONE = "Stone";
        public const string BOTTLE = "Bottle";
        public const string FRUITBOX = "FruitBox";
        public const string GARDENBOX = "GardenBox";
        public const string COLLECTOR = "Collector";
        public const string YOGURT = "Yogurt";
        public const string PORTAL = "Portal";
        public const string GROUND = "Ground";
        public const string EASTERGRASS = "EasterGrass";
        public const string EMPTY_CHIP = "EmptyChip";
        /// <summary>
        /// The value is "Juice", not "Jam"; code matching on the string must use "Juice".
        /// </summary>
        public const string JAM = "Juice";
        public const string DISH = "Dish";
        public const string CAP = "Cap";
        public const string UMBRELLA = "Umbrella";
        public const string CELLPHONE = "Cellphone";
        public const string ICE = "Ice";
        public const string SOIL = "Soil";
        public const string NUT = "Nut";
        public const string ROACH = "Roach";
        public const string SHOVEL = "Shovel";
        public const string LOCK = "Lock";
        public const string TRANSPORTER = "Transporter";
        public const string LIZARD_HOLE = "LizardHole";
        public const string LIZARD = "Lizard";
        public const string TURTLE = "Turtle";
        public const string COLOR_BOTTLE = "ColorBottle";
        public const string SNAIL = "Snail";
        public const string ANIMAL = "Animal";
        public const string ANIMAL_ROAD = "AnimalRoad";
        public const string ALARM_CLOCK = "AlarmClock";
        public const string POPCORN = "Popcorn";
        /// <summary>
        /// The value ends in "Box", not "Bag".
        /// </summary>
        public const string POPCORN_BAG = "PopcornBox";
        public const string ICEBERG = "Iceberg";
        public const string CANDLE = "Candle";
        public const string COFFEE_TRAY = "CoffeeTray";
        public const string TOASTER = "Toaster";
        public const string BOAT = "Boat";
        public const string MOSS = "Moss";

        // -------- Effects --------
        public const string SWAP_CHIP_EFFECT = "MatchEffect";
        public const string POKE_CHIP_EFFECT = "PokeEffect";

        // -------- BOOSTS --------
        public const string CRAIGs_CHEST = "CraigsChest";
        public const string CRAIGs_CHEST_ITEM = "CraigsChestItem";

        // -------- ABILITIES --------
        public const string LOCK_ABILITY = "LockAbility";
        /// <summary>
        /// Unlike LOCK_ABILITY, the value has no "Ability" suffix.
        /// </summary>
        public const string BUTTERFLY_ABILITY = "Butterfly";
        #endregion

        #region Animation names

        // -------- Chips --------
        public const string CHIP_APPEAR_ANIM = "Appear";
        public const string CHIP_DESTROY_ANIM = "Destroy";
        public const string CHIP_IDLE_ANIM = "Idle";
        public const string CHIP_FALL_ANIM = "Fall";
        public const string CHIP_FADEIN_ANIM = "FadeIn";
        public const string CHIP_FADEOUT_ANIM = "FadeOut";
        public const string CHIP_BUMPDOWN_ANIM = "BumpDown";
        public const string CHIP_HINT_ANIM = "Hint";
        public const string CHIP_LOCKED_ANIM = "Locked";
        public const string CHIP_DEFEAT_ANIM = "Defeat";
        public const string CHIP_PORTALIN_ANIM = "PortalIn";
        public const string CHIP_PORTALOUT_ANIM = "PortalOut";
        public const string CHIP_TAP_ANIM = "ChipTapSquash";
        public const string CHIP_MATCH_FAIL_DOWN = "ChipMatchFailDown";
        public const string CHIP_MATCH_FAIL_UP = "ChipMatchFailUp";
        public const string CHIP_MATCH_FAIL_LEFT = "ChipMatchFailLeft";
        public const string CHIP_MATCH_FAIL_RIGHT = "ChipMatchFailRight";
        public const string CHIP_MATCH_HORIZONTAL_T = "ChipMatchHorizontal_T";
        public const string CHIP_MATCH_VERTICAL_T = "ChipMatchVertical_T";
        public const string CHIP_MATCH_HORIZONTAL_D = "ChipMatchHorizontal_D";
        public const string CHIP_MATCH_VERTICAL_D = "ChipMatchVertical_D";

        // -------- Substrates --------
        public const string CAT_THIEVE_ANIM = "Thieve";
        public const string CAT_STAN_ANIM = "Stan";
        public const string CAT_STAN_OFF_ANIM = "StanOff";
        public const string ROLLER_MOVE_ANIM = "Move";
        /// <summary>
        /// ROLLER, BLOCK, STONE, HONEY, COLOR_BOX and GRASS destroy animations all hold "Destroy",
        /// as CHIP_DESTROY_ANIM does, so they differ only by identifier.
        /// </summary>
        public const string ROLLER_DESTROY_ANIM = "Destroy";
        public const string BLOCK_DESTROY_ANIM = "Destroy";
        public const string BOTTLE_DAMAGE_ANIM = "Damage";
        public const string STONE_DESTROY_ANIM = "Destroy";
        public const string HONEY_DESTROY_ANIM = "Destroy";
        public const string COLOR_BOX_DESTROY_ANIM = "Destroy";
        /// <summary>
        /// This is the same "Damage" value as BOTTLE_DAMAGE_ANIM.
        /// </summary>
        public const string COLOR_BOX_DAMAGE_ANIM = "Damage";
        public const string GRASS_DESTROY_ANIM = "Destroy";
        public const string SNAIL_IDLE_ANIM = "SnailIdle";
        public const string SNAIL_TREMOR_ANIM = "SnailTremor";
        public const string SNAIL_MOVE_ANIM = "SnailMove";
        public const string SNAIL_HIDE_ANIM = "SnailHide";
        /// <summary>
        /// The value is "SnailUnhide", not "SnailShow".
        /// </summary>
        public const string SNAIL_SHOW_ANIM = "SnailUnhide";


        /// <summary>
        /// Holds "Locked", the same value as CHIP_LOCKED_ANIM.
        /// </summary>
        public const string LOCK_ABILITY_TAP_ANIM = "Locked";
        public const string BUTTERFLY_TAP_ANIM = "ButterflyTouch";
        public const string CRAIGS_CHEST_TAP_ANIM = "CraigsChest_Tap";

        public const string TAP_ANIM = "TapAnim";

        // -------- Effects --------
        public const string BOMB_R0_DESTROY_ANIM = "Destroy_Bomb_R0";
        
        //----------Umbrella---------------
        public const string UMBRELLA_OPEN_ANIM = "Umbrella_Rotation";
        
        //-----------CoffeeTray-----------
        public const string COFFEE_TRAY_TAP_ANIM = "CoffeeTray";
        
        public const string MOSS_DESTROY_ANIM = "MossDestroy";
        public const string MOSS_LEVEL_UP_ANIM = "MossLevelUp";
        public const string MOSS_LEVEL_DOWN_ANIM = "MossLevelDown";
        public const string MOSS_TAP_ANIM = "MossTap";
        
        #endregion

        #region Sound names

        /// <summary>
        /// COINS_ADD_SOUND and COIN_ADD_SOUND differ by one letter, and both KEY_ADD_SOUND values
        /// hold coin-named strings.
        /// </summary>
        public const string COINS_ADD_SOUND = "CoinsAdd";
        public const string COIN_ADD_SOUND = "CoinAdd";
        public const string KEY_ADD_SOUND = "GetCoin";
        public const string KEY_ADD_SOUND_2 = "GetCoin2";
        public const string MATCH_FLY = "MatchFly";
        public const string RAINBOW_COLLECT_TILES_SOUND = "CollectTiles";
        public const string RAINBOW_COLLECT_ENERGY_SOUND = "CollectEnergy";
        /// <summary>
        /// The value reads "TransporteMove", and matching uses this exact string.
        /// </summary>
        public const string TRANSPORTER_MOVE_SOUND = "TransporteMove";
        
        public const string BROOM_USE_SOUND = "BroomUse";
        public const string YOU_WIN_SOUND = "YouWin";
        public const string YOU_LOSE_SOUND = "YouLose";

        public const string MENU_MUSIC_SOUND = "Menu";
        public const string FIELD_MUSIC_SOUND = "Field";
        public const string SWAP_FAILED_SOUND = "SwapFailed";
        public const string SWAP_SUCCESS_SOUND = "SwapSuccess";
        public const string TILE_FALL_SOUND = "Tilefall";
        /// <summary>
        /// This value and AMAZING_SOUND are lower-case with underscores; C# string equality is
        /// case-sensitive by default, so the case must be kept.
        /// </summary>
        public const string TILE_APPEAR_SOUND = "tile_fruit_fall";
        public const string SHUFFLE_SOUND = "Shuffle";
        public const string STEPS_OVER_SOUND = "StepsOver";
        public const string LEVEL_COMPLETE_SOUND = "LevelComplete";
        public const string TILES_COLLECTED = "TilesCollected";
        public const string TILE_TAP_SOUND = "TileTap";
        public const string CANT_MOVE_SOUND = "CantMove";
        public const string AMAZING_SOUND = "amazing_pop";
        #endregion

        #region Effect names

        public const string TAP_EFFECT = "Tap";
        /// <summary>
        /// The moss effect names are the moss animation names plus an "Effect" suffix, which keeps
        /// the two kinds of key apart.
        /// </summary>
        public const string MOSS_DESTROY_EFFECT = "MossDestroyEffect";
        public const string MOSS_LEVEL_UP_EFFECT = "MossLevelUpEffect";
        public const string MOSS_LEVEL_DOWN_EFFECT = "MossLevelDownEffect";
        public const string MOSS_TAP_EFFECT = "MossTapEffect";
        

        #endregion

        public const string DEFAULT_RENDER_LAYER = "Default";
        public const string PARTICLES_RENDER_LAYER = "Particles";

        /// <summary>
        /// 30 is above 20, so where both serve as sorting orders in one layer, a bomb rocket draws
        /// in front of elements at the default order.
        /// </summary>
        public const int DEFAULT_RENDER_LAYER_ORDER = 20;
        public const int DEFAULT_BOMB_ROCKET_ORDER = 30;

        public const float SLOT_DISTANCE = 0.855f;
        public const float SLOT_IMG_REF_SIZE = 135.0f;

        /// <summary>
        /// Read with the indexer, a key not listed here throws KeyNotFoundException; TryGetValue
        /// returns false for such keys instead.
        /// </summary>
        public static Dictionary<int, int> CoinsForBomb = new Dictionary<int, int> { { 21, 1 }, { 22, 1 }, { 23, 1 }, { 24, 2 }, { 25, 2 }, { 28, 1 } }; // Rainbow, bombs and ambitious rockets

        /// <summary>
        /// Color is a struct and can't be a C# const, so this is a static field; it is white with
        /// alpha 0, fully transparent.
        /// </summary>
        public static Color TRANSPARENT_COLOR = new Color(1, 1, 1, 0);

        public const int BERRY_MAX_ID = 5;
        public const int BOMB_BARREL_RADIUS = 4;
        public const int BOMB_MAX_RADIUS = 4;

        public const int BOMBS_MAX_CHAIN = 5;
        public const float BOMBS_CHAIN_ENERGY_BOOST = 1.5f;

        /// <summary>
        /// The fruit box and the garden box share the same tuning: 5 and 3.
        /// </summary>
        public const int FRUITBOX_CHIP_CHANGE_COUNT = 5;
        public const int FRUITBOX_MAX_LEVEL = 3;
        public const int GARDENBOX_CHIP_CHANGE_COUNT = 5;
        public const int GARDENBOX_MAX_LEVEL = 3;

        public const float WAIT_BOMB_APPEAR_EFFECT = 0.6f;
        /// <summary>
        /// Field.GetChip returns the same -1 for coordinates outside the field.
        /// </summary>
        public const int OUT_OF_RANGE_COLOR = -1; // out of range chip color

        /// <summary>
        /// Unfilling at 30 is six times the filling speed of 5.
        /// </summary>
        public const float COLOR_BOTTLE_FILLING_SPEED = 5f;
        public const float COLOR_BOTTLE_UNFILLING_SPEED = 30f;
        
        /// <summary>
        /// GravityFeature uses the same pairs as literals: acceleration 30 with a 25 cap for
        /// near-vertical falls, and 40 with a 35 cap when the target's x differs by more than 0.1.
        /// </summary>
        public const float VERTICAL_GRAVITATION_MAX_SPEED = 25f;
        public const float VERTICAL_GRAVITATION_ACCELERATION = 30f;
        public const float SIDE_GRAVITATION_MAX_SPEED = 35f;
        public const float SIDE_GRAVITATION_ACCELERATION = 40f;
    }
}
