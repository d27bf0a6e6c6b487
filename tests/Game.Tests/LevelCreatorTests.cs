/*
 * Drives the level creator and the dev panels through taps, typed text and mouse input on a live
 * User, then checks the creator's widgets, the level files it writes and what LevelLoaderXML reads
 * back from them. OpenCreator and Paint hold the tap sequences the tests share. LevelFile gives
 * the path that Save writes and Load reads. Row order is the catch: the file lists the field's
 * rows top first, so file row r is field row 8 - r, and a FieldData read back from the file is
 * indexed by file row.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using M3Creator;
using Match3Engine;
using Match3Level;
using UnityEngine;
using Xunit;

// The dev panels (cheat mode is on in the development settings) and the level creator they open.
public class LevelCreatorTests
{
    // From the garden: the level, its dev panel, the creator.
    private static void OpenCreator(User user)
    {
        // The first Play in the garden opens the level window, and the second one starts the
        // level. The waits let each screen finish loading before the next tap.
        user.Tap("Play");
        user.Wait(2);
        user.Tap("Play");
        user.Wait(3);
        user.Tap("Dev");
        user.Tap("Creator");
    }

    // The user picks a tile in the creator's tile panel and puts it on those cells.
    private static void Paint(User user, string tile, params string[] cells)
    {
        // The tile is picked inside the Tiles panel, and each cell tap afterwards places that
        // tile. Tapping a cell twice places it twice, which the grass test relies on.
        user.Tap("Tiles");
        user.Tap(tile);
        foreach (string cell in cells)
        {
            user.Tap(cell);
        }
        user.Tap("Tiles");
        user.Tap("Tiles");
    }

    // The right mouse button held on the selected cell.
    private static void LongRightPress(User user)
    {
        // Button 1 is the right mouse button. It is held for 0.7 s so the press counts as a long
        // one. The save test shows what it does: after it runs on every cell outside the 7x7 area,
        // only 49 cells remain in the file.
        Input.SetMouseButton(1, true);
        user.Wait(0.7f);
        Input.SetMouseButton(1, false);
        user.Wait(0.1f);
    }

    /// <summary>
    /// The level number is padded to three digits, so level 7 is stored at Levels/st007.xml under
    /// the user's data path.
    /// </summary>
    private static string LevelFile(User user, int level) => System.IO.Path.Combine(user.DataPath, "Levels", $"st{level:000}.xml");

    /// <summary>
    /// The file goes through the same XML loader the game uses, so these checks see the values the
    /// game would play with and not only the raw attributes.
    /// </summary>
    private static FieldData ReadLevel(string file) => new LevelLoaderXML(file).Load<LevelData>().levelData;

    [Fact]
    public void GardenDevPanelSetsCoinsKeysAndLevel()
    {
        using var user = new User();
        // The dev panel is opened from the garden's Cheats button. Keys are typed into KeysInput
        // but stored in Progress.Stars.
        user.Tap("Cheats");
        user.Type("DevPanel/CoinsInput", "777");
        user.Tap("SetCoins");
        user.Type("DevPanel/KeysInput", "55");
        user.Tap("SetKeys");

        Assert.Equal(777, Assets.Scripts.Core.StorageController.Instance.Progress.Coins);
        Assert.Equal(55, Assets.Scripts.Core.StorageController.Instance.Progress.Stars);
        // The coin count must also show on screen, not only in storage.
        Assert.Contains("\"777\"", user.Look());

        // The level is set before the panel closes. Play then opens the window for level 3, not
        // the user's own next level.
        user.Type("DevPanel/LevelInput", "3");
        user.Tap("SetLevel");
        user.Tap("Cheats");
        user.Tap("Play");
        Assert.Contains("\"Level 3\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LevelDevPanelOpensTheCreator()
    {
        using var user = new User();
        OpenCreator(user);

        // While the creator is open, the match-3 board's object is inactive.
        Assert.True(M3CreatorController.Instance.gameObject.activeInHierarchy);
        Assert.False(LevelLoadController.Instance.match3GameObject.gameObject.activeSelf);
        // The creator's field is 11 by 9 and its cells are numbered from zero, so Cell_10_8 is the
        // last one.
        Assert.Equal(new Vector2Int(11, 9), M3CreatorController.Instance.GetFieldSize());
        Assert.Contains("[Cell_10_8]", user.Look());
        user.Tap("Close");
        Assert.False(M3CreatorController.Instance.gameObject.activeInHierarchy);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void SevenBySevenBoardWithTwoFruitsAndIceSavesOnlyWhatWasPlaced()
    {
        using var user = new User();
        OpenCreator(user);
        // The 11x9 field cut to 7x7: columns 2..8, rows 1..7.
        for (int x = 0; x < 11; x++)
        {
            // 11 x 9 = 99 cells. The condition keeps columns 2 to 8 and rows 1 to 7, which is 7 x
            // 7 = 49 cells, so 50 cells are removed.
            for (int y = 0; y < 9; y++)
            {
                if (x < 2 || x > 8 || y < 1 || y > 7)
                {
                    user.Tap($"Cell_{x}_{y}");
                    LongRightPress(user);
                }
            }
        }
        // Only Fruit0 and Fruit2 get chances. The file's Fruits list must then hold exactly those
        // two, in colour order.
        user.Type("Fruits/Fruit0", "50");
        user.Type("Fruits/Fruit2", "40");
        Paint(user, "Fruit0", "Cell_3_3");
        Paint(user, "Fruit2", "Cell_5_5");
        Paint(user, "Ice", "Cell_4_4");
        user.Type("LevelCreator/Level", "7");
        user.Tap("Save");

        XElement level = XDocument.Load(LevelFile(user, 7)).Root.Element("Level");
        Assert.Equal(new[] { "0:50", "2:40" }, level.Element("Fruits").Elements().Select(f => f.Attribute("color").Value + ":" + f.Attribute("chance").Value));
        var rows = level.Elements("Row").ToArray();
        // The file keeps all 9 rows even with the outer cells removed. A removed cell is written
        // without the cell attribute, so counting that attribute gives 49.
        Assert.Equal(9, rows.Length);
        Assert.Equal(49, rows.SelectMany(r => r.Elements()).Count(c => c.Attribute("cell") != null));
        // Row r of the file is the field's row 8 - r.
        var placed = rows.SelectMany((r, i) => r.Elements().Select((c, x) => (x, y: 8 - i, c)))
            .Where(p => p.c.Attributes().Any(a => a.Name != "cell")).Select(p => $"{p.x},{p.y} {string.Join(" ", p.c.Attributes().Where(a => a.Name != "cell"))}");
        // Only the three painted cells carry attributes besides cell, so nothing else was written
        // for the empty cells.
        Assert.Equal(new[] { "3,3 fruit=\"0\"", "4,4 ice=\"1\"", "5,5 fruit=\"2\"" }, placed.OrderBy(s => s));

        FieldData read = ReadLevel(LevelFile(user, 7));
        // Field cell (3,3) sits in file row 8 - 3 = 5, so the read-back data has it at (3,5).
        // Likewise (5,5) is at (5,3), and (4,4) stays where it is.
        Assert.Equal(0, read.GetCell(3, 5).fruit);
        Assert.Equal(1, read.GetCell(4, 4).ice);
        Assert.Equal(2, read.GetCell(5, 3).fruit);
        // File cell (0,0) is field cell (0,8), which was removed outside the 7x7 area, so it reads
        // back as not existing.
        Assert.False(read.GetCell(0, 0).exists);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AGoalPickedInTheCreatorIsSavedAndLoadedBack()
    {
        using var user = new User();
        OpenCreator(user);
        // Picking Goal1 in AddGoal adds the goal. Picking it again, as below, takes it off the
        // panel.
        user.Pick("AddGoal", "Goal1");
        user.Tap("Goal/Active");
        user.Pick("GoalInfo/Dropdown", "Apple-1");
        user.Type("sum", "20");
        user.Type("LevelCreator/Level", "7");
        // The goal is saved while it is still on the panel. The screen is then captured after the
        // goal is removed, before Load brings it back.
        user.Tap("Save");
        // Picked again, the goal goes; the level's file brings it back.
        user.Pick("AddGoal", "Goal1");
        string removed = user.Look();
        user.Tap("Load");
        user.Tap("Goal/Active");

        XElement goal = XDocument.Load(LevelFile(user, 7)).Root.Element("Level").Element("Goal1");
        // In the file the dropdown's Apple-1 becomes fruit="1", and sum is written as typed. The
        // file holds no other attribute.
        Assert.Equal(new[] { "fruit=\"1\"", "sum=\"20\"" }, goal.Attributes().Select(a => a.ToString()));
        Assert.DoesNotContain("\"Goal1\"", removed);
        Assert.Contains("[Dropdown = Apple-1:", user.Look());
        // After Load the panel's goal has a gPriority of 0 added, which the file did not contain.
        // There is exactly one goal, so Load did not duplicate it.
        Assert.Equal(new[] { "fruit=1", "sum=20", "gPriority=0" }, M3CreatorController.Instance.GetGoalPanel().goals.Single().attributes.Select(a => a.attName + "=" + a.attValue));
        // The reader returns the goal's sum attribute as count.
        Assert.Equal(20, ReadLevel(LevelFile(user, 7)).goal1.count);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void NewUserIdIsTheDeviceIdOfTheNextLogin()
    {
        using var user = new User();
        user.Tap("Cheats");
        user.Type("UserIdInput", "tester42");
        user.Tap("NewUserId");
        // The new id only takes effect after a restart. That login's AccountEntered event must
        // carry it as DeviceId.
        user.Restart();

        Assert.Equal("tester42", AppUtils.GetDeviceId());
        Assert.Contains("[DevToDev] CustomEvent AccountEntered { Type=android, DeviceId=tester42}", user.Log);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void GrassWallUmbrellaAndCellphoneSaveAndLoadBackIdentical()
    {
        using var user = new User();
        OpenCreator(user);
        // Cell_2_1 is painted twice, which is why its leaf reads back as 2 while its neighbours
        // read 1.
        Paint(user, "Grass", "Cell_1_1", "Cell_2_1", "Cell_3_1", "Cell_2_1");
        Paint(user, "Wall", "Cell_4_1");
        Paint(user, "Umbrella", "Cell_5_1");
        Paint(user, "Cellphone", "Cell_6_1");
        // The umbrella's colour raised to 3 in the cell's info panel.
        Input.mousePosition = GameObject.Find("Cell_5_1").transform.position;
        user.Tap("Board");
        user.Tap("Plus");
        user.Tap("Plus");
        user.Tap("Plus");
        user.Tap("CloseInfo");
        user.Type("LevelCreator/Level", "8");
        user.Tap("Save");
        string saved = File.ReadAllText(LevelFile(user, 8));

        // The fruit painted after saving must be dropped by Load. The file is then deleted so the
        // second Save writes a fresh file from the reloaded field. Equal text proves that loading
        // and saving gives back the same file.
        Paint(user, "Fruit1", "Cell_0_0");
        user.Tap("Load");
        File.Delete(LevelFile(user, 8));
        user.Tap("Save");

        Assert.Equal(saved, File.ReadAllText(LevelFile(user, 8)));
        FieldData read = ReadLevel(LevelFile(user, 8));
        // The file's row 7 is the field's row 1.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { 1, 2, 3 }.Select(x => read.GetCell(x, 7).leaf));
        Assert.True(read.GetCell(4, 7).borderUp);
        Assert.Equal(1, read.GetCell(5, 7).umbrella);
        Assert.Equal(3, read.GetCell(5, 7).umbrellaColor);
        Assert.Equal(1, read.GetCell(6, 7).cellphoneLevel);
        // Field cell (0,0) is file cell (0,8). A fruit of -1 there shows the Fruit1 painted after
        // saving was discarded by Load.
        Assert.Equal(-1, read.GetCell(0, 8).fruit);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void EmptyLevelNumberAsksForOneAndWritesNothing()
    {
        using var user = new User();
        OpenCreator(user);
        Paint(user, "Fruit0", "Cell_3_3");
        user.Tap("Save");

        // Without a level number Save only shows a message. The Levels directory is never created.
        Assert.Contains("\"Please enter level to create level xml!\"", user.Look());
        Assert.False(Directory.Exists(System.IO.Path.Combine(user.DataPath, "Levels")));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LevelWithFewerRowsThanTheFieldLoadsOnlyItsCells()
    {
        using var user = new User(u =>
        {
            // The setup runs before the game starts, so the shipped level_4.xml is already in
            // place as Levels/st004.xml when Load reads level 4.
            Directory.CreateDirectory(System.IO.Path.Combine(u.DataPath, "Levels"));
            File.Copy(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Match3", "Levels", "level_4.xml"), LevelFile(u, 4));
        });
        OpenCreator(user);
        user.Type("LevelCreator/Level", "4");
        user.Tap("Load");

        Cell[] field = Object.FindObjectsOfType<Cell>();
        // The creator still builds all 11 x 9 = 99 cells. Only the 49 cells the file describes
        // become active, and 4 of them carry the ability with id 100.
        Assert.Equal(99, field.Length);
        Assert.Equal(49, field.Count(c => c.isCellActive));
        Assert.Equal(4, field.Count(c => c.GetAbilityById(100) != null));
        Assert.Empty(user.Exceptions);
    }
}
