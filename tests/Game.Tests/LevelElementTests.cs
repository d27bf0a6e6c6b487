/*
 * Builds a 9x9 level from XML in memory that sets every attribute the level reader accepts, loads
 * it into a running level 2 session the same way a level load does, and checks that each named
 * element appears in the slot hierarchy. It then plays two swaps and a bomb tap to show the whole
 * board survives play. A second test checks the game settings against the shipped levels: every
 * threshold must lie within the playable limit, and every level up to it must load and the last
 * must start.
 */
using System.IO;
using System.Linq;
using System.Text;
using Match3Engine;
using Match3Level;
using Xunit;

// Levels and their elements: every element the level reader accepts has its prefab in Match3/Content; the shipped levels
// reach the settings' thresholds.
public class LevelElementTests
{
    // Rows top to bottom, one cell's attributes a column ("" a plain cell); the 2x2 pieces (row 6) take the cells right and above.
    private static readonly string[][] Board =
    {
        new[] { "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"", "birth=\"true\"" },
        new[] { "leaf=\"2\"", "rabbitHole=\"1\"", "countFreeMoves=\"3\"", "umbrella=\"2\" umbC=\"1\"", "cellphoneLevel=\"1\" cellphoneColor=\"2\"", "mud=\"2\"", "ladyBug=\"2\"", "gardenBox=\"1\"", "fruitBox=\"0\"" },
        new[] { "alarmClock=\"1\"", "fruit=\"61\"", "block=\"2\" blockColor=\"1\"", "turtle=\"true\" colors=\"01\"", "bombPower=\"3\"", "bombPower=\"4\"", "bombPower=\"6\"", "bombPower=\"7\"", "bombPower=\"8\"" },
        new[] { "fruit=\"8\"", "fruit=\"6\"", "fruit=\"10\"", "fruit=\"2\" star=\"true\"", "cbId=\"01\" cBCapacity=\"3\"", "candle=\"true\"", "toaster=\"true\"", "boatId=\"1\" boatEnergy=\"2\"", "moss=\"true\"" },
        new[] { "locks=\"1\"", "soil=\"1\"", "ice=\"1\"", "block=\"1\"", "yogurt=\"1\"", "snail=\"true\"", "butterfly=\"true\"", "rock=\"2\"", "water=\"true\"" },
        new[] { "", "", "", "", "", "", "", "", "rabbitHole=\"-1\"" },
        new[] { "fruit=\"60\" popcornSpawnCount=\"2\"", "", "fruit=\"303\"", "", "iceberg=\"true\" icebergMaxFreezeLevel=\"2\" icebergBlockLevel=\"2\" icebergSpawnCount=\"1\"", "", "coffeeTray=\"true\"", "", "isColletor=\"true\"" },
        new[] { "streamCel=\"true\" streamNum=\"1\"", "streamCel=\"true\" streamNum=\"1\" streamLenght=\"1\"", "streamCel=\"true\" streamNum=\"1\" streamLenght=\"2\"", "", "subId=\"56\" animalId=\"1\" fruit=\"55\"", "subId=\"56\" animalId=\"1\" animalRoadId=\"1\"", "subId=\"56\" animalId=\"1\" animalRoadId=\"2\"", "", "" },
        new[] { "", "", "", "", "", "", "", "", "" },
    };

    /// <summary>
    /// Each name must match, exactly or as a prefix followed by an underscore, some transform under
    /// the slot folder once the board is built.
    /// </summary>
    private static readonly string[] Elements =
    {
        "Grass", "Portal", "Cap", "Umbrella", "Cellphone", "Ground", "Bottle", "GardenBox", "FruitBox", "AlarmClock", "Popcorn", "ColorBlock",
        "Turtle", "Bomb_R2", "Bomb_R3", "Bomb_R4", "Bomb_R5", "Bomb_Rocket", "Juice", "Nut", "Berry10", "BerryWS2", "ColorBottle", "Candle",
        "Toaster", "Boat", "Moss", "LockAbility", "Soil", "Ice", "Block", "Yogurt", "Snail", "Butterfly", "Stone", "Water", "PopcornBox",
        "CraigsChest", "Iceberg", "CoffeeTray", "Collector", "Transporter", "AnimalRoad1", "Animal",
    };

    [Fact]
    public void EveryElementOfTheLevelReaderIsBuiltIntoTheBoardAndPlays()
    {
        // Level 2 is started only to get a running scene and session. Its field is then replaced
        // by the board built below.
        Match3Tests.StartLevel(2);
        using var user = User.Current;
        // Every cell is written with cell="true" followed by its attributes, so an empty string
        // gives a plain existing cell.
        var rows = string.Concat(Board.Select(r => "<Row>" + string.Concat(r.Select(c => "<Clmn cell=\"true\" " + c + "/>")) + "</Row>"));
        var xml = "<root><Level><Fruits><fruit color=\"0\" chance=\"100\"/><fruit color=\"1\" chance=\"100\"/><fruit color=\"2\" chance=\"100\"/>" +
                  "<fruit color=\"3\" chance=\"100\"/></Fruits><Goal1 fruit=\"0\" sum=\"99\"/>" + rows + "</Level></root>";
        // The loader reads from a memory stream, so this level is never written to disk.
        var fd = new LevelLoaderXML(new MemoryStream(Encoding.UTF8.GetBytes(xml))).Load<LevelData>().levelData;

        // What LevelLoadController.LoadLevel does with a level's data.
        ChipSet.SetFruits(fd.fruits);
        // The fruits are set before the field is built, and the session starts on the same data
        // with 20 moves. That 20 is the count the assertion below expects back.
        FieldAssistant.Instance.CreateField(new Field(fd.width, fd.height), fd);
        SessionAssistant.Instance.StartSession(2, fd, 20);
        user.Wait(2);

        // The true argument includes inactive children, so an element whose object is hidden still
        // counts.
        var names = FieldAssistant.Instance.slotFolder.GetComponentsInChildren<UnityEngine.Transform>(true).Select(t => t.name).ToList();
        // A name matches when it is equal or starts with the element and an underscore: Grass_1
        // matches Grass, but GrassBox does not.
        Assert.All(Elements, e => Assert.Contains(names, n => n == e || n.StartsWith(e + "_")));

        // Two turns with a match on the bottom row, below the conveyor and the animal's road.
        for (var turn = 0; turn < 2; turn++)
        {
            // Swapping columns 2 and 3 of the bottom row turns 001023301 into 000123301, which
            // puts three like chips in a row.
            Match3Tests.Paint("001023301");
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }

        // Then a tap on the radius-3 bomb, whose blast reaches most elements.
        Assert.NotNull(FieldAssistant.Instance.slotFolder.transform.Find("Slot_2x7/Cap"));
        Match3Tests.Tap(5, 6);
        user.Wait(5);

        // Three moves spent, three given back by the cap the blasts broke.
        Assert.Null(FieldAssistant.Instance.slotFolder.transform.Find("Slot_2x7/Cap"));
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ShippedLevelsReachEveryThresholdOfTheSettings()
    {
        using var user = new User();
        var settings = ResourceManager.GetGameSettings();
        var last = settings.playableLevelsLimit;
        // The daily bonus and every booster must unlock at or before the last playable level.
        // Otherwise a player could never reach them.
        Assert.True(settings.minMatch3LForDailyBonus <= last);
        Assert.All(settings.boosters, b => Assert.True(b.minMatch3Level <= last));
        for (var level = 1; level <= last; level++)
            Assert.NotNull(LevelLoadController.Instance.GetFieldData(level));

        user.StartLevel(last);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(last, LevelLoadController.CurrentLevel);
        Assert.NotEmpty(FieldAssistant.Instance.allSlots);
        Assert.Empty(user.Exceptions);
    }
}
