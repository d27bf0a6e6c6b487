/*
 * Asset holding tournament levels by difficulty group; GetAllLevels flattens each group's
 * levelsToPlay into one array, keeping group order.
 */
using System.Linq;
using M3Tournaments;
using UnityEngine;

[CreateAssetMenu(fileName = "M3Tournaments", menuName = "Scriptable Objects/M3TournamentsLevels")]
public class M3TournamentSettings : ScriptableObject
{
    public LevelWithDifficulty[] levels = new LevelWithDifficulty[3];
    public int[] GetAllLevels()
    {
        return levels.SelectMany(x => x.levelsToPlay).ToArray();
    }
}
