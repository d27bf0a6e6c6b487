/*
 * Roulette settings list with minimum match-3 level.
 */
using System.Collections.Generic;
using UnityEngine;

public class RouletteSettingsAsset : ScriptableObject
{
    public int minMatch3Level;

    public List<RouletteSettings> list;
}
