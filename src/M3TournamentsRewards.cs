/*
 * ScriptableObject asset holding an array of M3TournamentReward entries, creatable from the asset
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "M3TournamentsRewards", menuName = "Scriptable Objects/M3 Tournaments Rewards")]
public class M3TournamentsRewards : ScriptableObject
{
    public M3TournamentReward[] rewards;
}
