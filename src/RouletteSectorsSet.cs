/*
 * Asset holding one set of roulette sector definitions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette/Sectors set")]
public class RouletteSectorsSet : ScriptableObject
{
    public System.Collections.Generic.List<RouletteSectorData> sectors;
}
