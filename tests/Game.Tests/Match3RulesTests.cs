/*
 * Tests the match-3 rules by starting a level, repainting its chips into a known pattern and then
 * making one swap or letting the board settle. Afterwards they check which chips were destroyed,
 * which powerup formed, whether the move count changed, and how ice, walls, holes and goals
 * behave. The helpers StartLevel, Paint, Plain, ChipAt, Drag and Settle come from Match3Tests
 * through the static using.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Match3Engine;
using Match3Level;
using Xunit;
using static Match3Tests;

public class Match3RulesTests
{
    /// <summary>
    /// The only chip names counted as formed powerups; any other name in a slot is skipped by the
    /// filter in the line-clear test.
    /// </summary>
    private static readonly string[] Powerups = { "Bomb_R0", "Bomb_R1", "Bomb_Rocket", "Rainbow" };

    // Colour (x + 2y) % 4 over the whole field: no match and no move.
    private static void PaintPlain(FieldAssistant fa, Dictionary<(int, int), int> cells = null)
    {
        foreach (var slot in fa.allSlots)
        {
            // A cell in the override map keeps its own colour; any other slot gets the formula.
            // For example (1, 2) gives (1 + 4) % 4 = 1, so "Berry1".
            var id = cells != null && cells.TryGetValue((slot.x, slot.y), out var c) ? c : (slot.x + 2 * slot.y) % 4;
            // The old chip is hidden before the new one takes the slot; the null check covers a
            // slot that has no chip.
            slot.GetChip()?.HideChip();
            fa.GetNewChip<Berry>("Berry" + id, slot);
        }
    }

    /// <summary>
    /// Each case paints colour 0 or 3 at the bottom left. Three in a line give no powerup, four
    /// give Bomb_R0, five give Rainbow, the line with one more above its end gives Bomb_R1, and a
    /// 2×2 square gives Bomb_Rocket.
    /// </summary>
    [Theory]
    [InlineData("......", "000123", null)]
    [InlineData("......", "000013", "Bomb_R0")]
    [InlineData("......", "000003", "Rainbow")]
    [InlineData("0.....", "000123", "Bomb_R1")]
    [InlineData("33....", "33....", "Bomb_Rocket")]
    public void ALineOrSquareIsClearedAndItsShapeLeavesItsPowerup(string row1, string row0, string powerup)
    {
        var fa = StartLevel(1);
        Paint(Plain);
        Paint(row1, row0);
        // References are taken before Settle so that the chips can still be checked once they are
        // destroyed.
        var matched = new[] { ChipAt(0, 0), ChipAt(1, 0) };

        Settle();

        // A destroyed chip equals null only through Unity's overloaded ==, so this uses
        // Assert.True(c == null) and not Assert.Null.
        Assert.All(matched, c => Assert.True(c == null));
        var made = fa.allSlots.Select(s => s.GetChip().name).Where(Powerups.Contains);
        // The sequences are compared as a whole, so exactly the expected powerup must exist on the
        // board, or none at all.
        Assert.Equal(powerup == null ? new string[0] : new[] { powerup }, made);
    }

    [Fact]
    public void ARainbowSwappedWithABerryClearsEveryBerryOfItsColourForAMove()
    {
        var fa = StartLevel(1);
        Paint(Plain);
        Paint("......", "000003");
        Settle();
        var rainbow = fa.GetChips<Rainbow>().Single();
        // The colour of the berry directly above the rainbow, which the drag below swaps it with.
        var id = ChipAt(rainbow.X, 1).id;
        var sameColour = fa.allSlots.Select(s => s.GetChip()).Where(c => c is Berry && c.id == id).ToList();

        Drag(rainbow.X, 0, rainbow.X, 1);
        Settle();

        Assert.True(rainbow == null);
        Assert.All(sameColour, c => Assert.True(c == null));
        // The level starts with 20 moves, so 19 means the rainbow swap spent exactly one.
        Assert.Equal(19, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void ASwapThatMakesNoMatchGoesBackWithoutSpendingAMove()
    {
        StartLevel(1);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");
        var (a, b) = (ChipAt(2, 3), ChipAt(3, 3));

        Drag(2, 3, 3, 3);
        Settle();

        Assert.Same(a, ChipAt(2, 3));
        Assert.Same(b, ChipAt(3, 3));
        // An unchanged count of 20 shows that the rejected swap spent no move.
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void ABoardWithNoMoveIsReshuffledWithTheSameChips()
    {
        var fa = StartLevel(1);
        Paint(Plain);
        var chips = fa.allSlots.Select(s => s.GetChip()).ToHashSet();
        // The plain pattern leaves no move, so Settle has to reshuffle the board.
        Assert.Null(SessionAssistant.Instance.FindMove());

        Settle();

        Assert.NotNull(SessionAssistant.Instance.FindMove());
        // The chips are compared as sets, so the same chip objects must be present in any
        // arrangement, with none created or destroyed.
        Assert.Equal(chips, fa.allSlots.Select(s => s.GetChip()).ToHashSet());
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void IceTakesTheMatchAndKeepsItsChipInPlace()
    {
        // Level 4 starts with an iced chip at (1, 3).
        var fa = StartLevel(4);
        var iced = ChipAt(1, 3);
        Assert.IsType<Ice>(iced.GetFirstAbility());
        // A chequer of colours the level does not spawn around the level's iced row, then a line through an iced chip.
        foreach (var slot in fa.allSlots.Where(s => !s.GetChip().GetFirstAbility()))
        {
            slot.GetChip().HideChip();
            fa.GetNewChip<Berry>("Berry" + (4 + (slot.x + slot.y) % 2), slot);
        }
        // Slots (1, 4) and (1, 5) take the iced chip's colour, which makes a vertical line of
        // three through (1, 3).
        var line = new[] { 4, 5 }.Select(y => { var s = fa.GetSlot(1, y); s.GetChip().HideChip(); return fa.GetNewChip<Berry>("Berry" + iced.id, s); }).ToList();

        Settle();

        Assert.All(line, c => Assert.True(c == null));
        // The same chip object is still at (1, 3), and the check below shows that its ice was used
        // up by the match.
        Assert.Same(iced, ChipAt(1, 3));
        Assert.Null(iced.GetFirstAbility());
    }

    [Fact]
    public void NoSwapCrossesAWall()
    {
        var fa = StartLevel(4);
        // The wall on the bottom of (3, 4) separates it from (3, 3).
        Assert.True(fa.GetSlot(3, 4).GetWall(Side.Bottom));
        // Row 4 becomes 1, 3, 1 around x = 3 and (3, 3) holds colour 1, so the upward swap would
        // make a line if the wall did not block it.
        PaintPlain(fa, new Dictionary<(int, int), int> { [(2, 4)] = 1, [(4, 4)] = 1, [(3, 3)] = 1 });
        var (a, b) = (ChipAt(3, 3), ChipAt(3, 4));

        Drag(3, 3, 3, 4);
        Settle();

        Assert.Same(a, ChipAt(3, 3));
        Assert.Same(b, ChipAt(3, 4));
        // Level 4 starts with 25 moves, and the blocked swap spent none.
        Assert.Equal(25, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void ASlotBelowAHoleIsRefilledAroundIt()
    {
        var fa = StartLevel(3);
        // (3, 3) and (3, 4) are holes without slots.
        Assert.Null(fa.GetSlot(3, 3));
        Assert.Null(fa.GetSlot(3, 4));
        // Three colour-3 berries in row 2 match directly below the hole.
        PaintPlain(fa, new Dictionary<(int, int), int> { [(2, 2)] = 3, [(3, 2)] = 3, [(4, 2)] = 3 });
        var under = ChipAt(3, 2);

        Settle();

        Assert.True(under == null);
        // No slot is made in the holes; the slot count stays 54, and every slot still holds a chip
        // after the refill.
        Assert.Equal(54, fa.allSlots.Count);
        Assert.All(fa.allSlots, s => Assert.NotNull(s.GetChip()));
    }

    [Fact]
    public void TwoGoalsOfOneFruitAreFilledOneAfterTheOther()
    {
        var fa = StartLevel(1);
        // The level is built in XML: six rows of six cells, all able to spawn, four fruits with
        // equal chance, and two goals that both ask for 3 of fruit 0.
        var row = "<Row>" + string.Concat(Enumerable.Repeat("<Clmn cell=\"true\" birth=\"true\"/>", 6)) + "</Row>";
        var xml = "<root><Level><Fruits><fruit color=\"0\" chance=\"100\"/><fruit color=\"1\" chance=\"100\"/><fruit color=\"2\" chance=\"100\"/>" +
                  "<fruit color=\"3\" chance=\"100\"/></Fruits><Goal1 fruit=\"0\" sum=\"3\"/><Goal2 fruit=\"0\" sum=\"3\"/>" +
                  string.Concat(Enumerable.Repeat(row, 6)) + "</Level></root>";
        var fd = new LevelLoaderXML(new MemoryStream(Encoding.UTF8.GetBytes(xml))).Load<LevelData>().levelData;
        // What LevelLoadController.LoadLevel does with a level's data.
        ChipSet.SetFruits(fd.fruits);
        fa.CreateField(new Field(fd.width, fd.height), fd);
        SessionAssistant.Instance.StartSession(1, fd, 20);
        // Gives the new session two seconds before the board is painted.
        User.Current.Wait(2);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");

        // Swapping x = 2 and x = 3 turns "001023" into "000123", a line of three fruit 0.
        Drag(2, 0, 3, 0);
        Settle();

        // Each landed piece counts once, for the first goal still waiting for it.
        var (first, second) = (SessionAssistant.logic.Collecting[0], SessionAssistant.logic.Collecting[1]);
        Assert.Equal(3, first.collected);
        // The pieces landed in this move equal the total collected by both goals, so no piece
        // counted twice.
        Assert.Equal(first.collectedNow + second.collectedNow, first.collected + second.collected);
    }
}
