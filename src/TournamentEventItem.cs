/*
 * Special event asset for tournaments: Init, UpdateEvent and NotificationTimerEnd each run the
 * base behaviour and then UpdateTournaments, an empty virtual hook for subclasses.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/TournamentItem")]
public class TournamentEventItem : SpecialEventItem
{
    public enum TournamentCallType
    {
        Default,
        All,
        Single
    }

    /// <summary>
    /// TournamentStatus and TournamentType are also stored for each part in EventData's tournament
    /// saves.
    /// </summary>
    public enum TournamentStatus
    {
        active,
        end,
        taken
    }

    public enum TournamentType
    {
        day,
        week,
        month,
        _day3
    }

    public TournamentCallType tournamentCallType;
    public string scoreId;

    public override void Init()
    {
        base.Init();

        UpdateTournaments();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();

        UpdateTournaments();
    }

    public override void NotificationTimerEnd()
    {
        base.NotificationTimerEnd();

        UpdateTournaments();
    }

    public virtual void UpdateTournaments()
    {
    }
}
