/*
 * Holds one tournament's interim standing: its type, group, score, rank, winner flag and rewards.
 */
using UnityEngine;
using M3Tournaments;

public class TournamentIntermediateResultData
{
    public M3TournamentType type;
    public string groupId;

    public int score = 0;
    public int rank = 0;
    public bool isWinner = false;

    public RewardsList rewardsList = null;
}
