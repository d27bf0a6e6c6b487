/*
 * Satisfies the tournament controller and game-unit interfaces with no behaviour: every method
 * body is empty or returns a default, so no tournament is ever reported.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;

public class IdleM3TournamentController : IMatch3TournamentController, IGameUnit
{
    /// <summary>
    /// The callback is never invoked, so callers waiting on it get no response.
    /// </summary>
    public void FinishTournament(string id, Action<GameServerResponseStatus, M3Tournaments.M3TournamentDTO> callback, bool receiveReward = true)
    {
    }

    public void GetLeaderboardData(Action<bool, List<M3Tournaments.M3TournamentLeaderboard>> callback)
    {
    }

    /// <summary>
    /// Returns null for every type; callers receive no tournament.
    /// </summary>
    public M3Tournament GetTournamentByType(M3Tournaments.M3TournamentType type)
    {
        return null;
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }


    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public void PostPendingScore(Action callback = null)
    {
    }

    public void PostScore(int score, Action callback = null)
    {
    }

    public void TakeTournamentRewards()
    {
    }

    public void UpdateTournaments(List<M3Tournaments.M3TournamentDTO> list)
    {
    }

    public void GetTournaments()
    {
    }

    public void OnTournamentAction()
    {
    }

    /// <summary>
    /// Always 0 whatever type is asked for.
    /// </summary>
    public int GetActualScoreByType(M3Tournaments.M3TournamentType type)
    {
        return 0;
    }

    public TournamentScoreData GetTournamnetScoreData()
    {
        return null;
    }

    public void OnConnected()
    {
    }

    /// <summary>
    /// Null regardless of checkForIcon.
    /// </summary>
    public M3Tournament GetFirstEndingTournament(bool checkForIcon)
    {
        return null;
    }
}
