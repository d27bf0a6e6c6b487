/*
 * Scans a level's FieldData and records which mechanics it uses as short text tags, taken from its
 * goal and settings objects and from per-cell properties. Tags accumulate across CollectMechanics
 * calls without duplicates, since nothing clears the list. MechanicsToString sorts the tags and
 * joins them with semicolons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Match3Engine;
using Match3Level;
using UnityEngine;

public class MechanicsCollector
{
    /// <summary>
    /// Holds each tag once, in insertion order, until MechanicsToString sorts it in place.
    /// </summary>
    private List<string> _mechanics = new List<string>();

    public MechanicsCollector()
    {
    }

    /// <summary>
    /// Sorting reorders the same list GetMechanics hands out; e.g. wall, ice, goal_3 yield
    /// "goal_3;ice;wall", and an empty list yields an empty string.
    /// </summary>
    public string MechanicsToString()
    {
        _mechanics.Sort();

        var builder = new StringBuilder();

        for (int i = 0; i < _mechanics.Count; i++)
        {
            builder.Append(_mechanics[i]);
            // A separator goes only between entries, never after the last one.
            if (i < _mechanics.Count - 1)
            {
                builder.Append(";");
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Returns the live list, not a copy, so caller changes show up in later output.
    /// </summary>
    public List<string> GetMechanics()
    {
        return _mechanics;
    }

    /// <summary>
    /// Null input adds nothing; otherwise lines and every line's cells must be non-null for the
    /// scans below.
    /// </summary>
    public void CollectMechanics(FieldData fieldData)
    {
        if (fieldData == null)
        {
            return;
        }

        LineData[] lines = fieldData.lines;

        // Goal tags include the colour id, so goals sharing an id collapse into one tag, e.g. two
        // goals with colorId 4 give a single goal_4.
        if (fieldData.goal1 != null)
        {
            AddMechanic(string.Format("goal_{0}", fieldData.goal1.colorId));
        }

        if (fieldData.goal2 != null)
        {
            AddMechanic(string.Format("goal_{0}", fieldData.goal2.colorId));
        }

        if (fieldData.starGoal1 != null)
        {
            AddMechanic(string.Format("star_{0}", fieldData.starGoal1.colorId));
        }

        if (fieldData.starGoal2 != null)
        {
            AddMechanic(string.Format("star_{0}", fieldData.starGoal2.colorId));
        }

        if (fieldData.lizardSettings != null)
        {
            AddMechanic("lizard");
        }

        // A jam with any non-zero artSkinId adds no jam tag.
        if (fieldData.jam != null && fieldData.jam.artSkinId == 0)
        {
            AddMechanic("jam");
        }

        if (fieldData.colorBottles != null)
        {
            AddMechanic("vial");
        }

        if (fieldData.turtleGoal != null)
        {
            AddMechanic("turtleGoal");
        }

        if (fieldData.snailGoal != null)
        {
            AddMechanic("snailGoal");
        }

        // Each check rescans the grid from its start and stops at the first matching cell.
        if (IsAnyCellData(x => x.blockColor > 0, lines))
        {
            AddMechanic("colorBox");
        }

        // A cell with a block and a positive blockColor counts as colorBox, not blocks; only a
        // negative blockColor counts here.
        if (IsAnyCellData(x => x.block > 0 && x.blockColor < 0, lines))
        {
            AddMechanic("blocks");
        }

        if (IsAnyCellData(x => x.ice > 0, lines))
        {
            AddMechanic("ice");
        }

        if (IsAnyCellData(x => x.fruit == 6, lines))
        {
            AddMechanic("nuts");
        }

        if (IsAnyCellData(x => x.locks > 0, lines))
        {
            AddMechanic("rope");
        }

        if (IsAnyCellData(x => x.streamCel, lines))
        {
            AddMechanic("transporter");
        }

        // fruitBox counts from 0 upward, unlike most numeric checks here, which require a value
        // above 0.
        if (IsAnyCellData(x => x.fruitBox >= 0, lines))
        {
            AddMechanic("fruitBox");
        }

        if (IsAnyCellData(x => x.borderLeft || x.borderRight || x.borderUp || x.borderDown, lines))
        {
            AddMechanic("wall");
        }

        if (IsAnyCellData(x => x.countFreeMoves > 0, lines))
        {
            AddMechanic("addMove");
        }

        if (IsAnyCellData(x => x.rabbitHole != 0, lines))
        {
            AddMechanic("portals");
        }

        if (IsAnyCellData(x => x.mud > 0, lines))
        {
            AddMechanic("earth");
        }

        if (IsAnyCellData(x => x.soil > 0, lines))
        {
            AddMechanic("soil");
        }

        if (IsAnyCellData(x => x.water, lines))
        {
            AddMechanic("water");
        }
        if (IsAnyCellData(x => x.fruit == 55, lines))
        {
            AddMechanic("animal");
        }

        if (IsAnyCellData(x => x.umbrella > 0, lines))
        {
            AddMechanic("umbrella");
        }

        if (IsAnyCellData(x => x.cellphoneLevel > 0, lines))
        {
            AddMechanic("cellphone");
        }

        if (IsAnyCellData(x => x.fruit == 303, lines))
        {
            AddMechanic("craigsChest");
        }

        // Butterflies are detected from the level settings rather than from cells.
        if (fieldData.butterflySettings != null)
        {
            AddMechanic("butterfly");
        }

        if (IsAnyCellData(x => x.alarmClock > 0, lines))
        {
            AddMechanic("alarmClock");
        }

        if (IsAnyCellData(x => x.fruit == 60, lines))
        {
            AddMechanic("popcorn");
        }

        if (IsAnyCellData(x => x.toaster, lines))
        {
            AddMechanic("toaster");
        }

        if (IsAnyCellData(x => x.coffeeTray, lines))
        {
            AddMechanic("coffeeTray");
        }

        // Any boatId of 0 or more counts as a boat, so 0 is included.
        if (IsAnyCellData(x => x.boatId > -1, lines))
        {
            AddMechanic("boat");
        }

        if (IsAnyCellData(x => x.candle, lines))
        {
            AddMechanic("candle");
        }

        if (IsAnyCellData(x => x.moss, lines))
        {
            AddMechanic("moss");
        }

        if (IsAnyCellData(x => x.bombPower > 0, lines))
        {
            AddMechanic("bomb");
        }

        if (IsAnyCellData(x => x.rock > 0, lines))
        {
            AddMechanic("stone");
        }

        if (IsAnyCellData(x => x.easterGrass > 0, lines))
        {
            AddMechanic("easterGrass");
        }

        if (IsAnyCellData(x => x.yogurt > 0, lines))
        {
            AddMechanic("yogurt");
        }

        if (IsAnyCellData(x => x.ladyBug > 0, lines))
        {
            AddMechanic("ladyBug");
        }

        if (IsAnyCellData(x => x.turtle, lines))
        {
            AddMechanic("turtle");
        }

        if (IsAnyCellData(x => x.gardenBox > 0, lines))
        {
            AddMechanic("toolbox");
        }

        if (IsAnyCellData(x => x.snail, lines))
        {
            AddMechanic("snail");
        }
    }

    /// <summary>
    /// Walks rows, then the cells within each row, through the LineData indexer, returning true at
    /// the first match and false for an empty grid.
    /// </summary>
    private bool IsAnyCellData(Predicate<CellData> predicate, LineData[] lines)
    {
        for (int i = 0; i < lines.Length; i++)
        {
            for (int j = 0; j < lines[i].cells.Length; j++)
            {
                if (predicate(lines[i][j]))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Contains is a linear search that keeps the list duplicate-free, so collecting the same level
    /// again changes nothing.
    /// </summary>
    private void AddMechanic(string id)
    {
        if (!_mechanics.Contains(id))
        {
            _mechanics.Add(id);
        }
    }
}
