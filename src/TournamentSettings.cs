/*
 * Holds tournament tuning values as an editor-created asset; these defaults apply until values
 * saved in the asset replace them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentSettings", menuName = "Scriptable Objects/Torunaments/Tournament Settings")]
public class TournamentSettings : ScriptableObject
{
    public bool disableTournaments = false;
    public bool useFakeTournamentServer = false;
    public bool tournamentLevelsSeq = false;
    public int minM3LevelForTournaments = 30;
    public int minValueToShowLB = 50;
    /// <summary>
    /// Two hours expressed in minutes.
    /// </summary>
    public int minutesToShowIcon = 2 * 60;

    public M3TournamentReward fueReward = null;

}
