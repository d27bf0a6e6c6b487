/*
 * Tournament controller that is also an IGameUnit. It takes tournament lists, fetches
 * leaderboards, posts scores (including a pending one), and finds tournaments by type or the first
 * ending. FinishTournament takes rewards by default (receiveReward is true) and reports a status
 * and DTO to its callback.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using M3Tournaments;

public interface IMatch3TournamentController : IGameUnit
{
    void UpdateTournaments(List<M3TournamentDTO> list);
    void GetLeaderboardData(Action<bool, List<M3TournamentLeaderboard>> callback);
    void PostPendingScore(Action callback = null);
    M3Tournament GetTournamentByType(M3TournamentType type);
    void PostScore(int score, Action callback = null);
    void TakeTournamentRewards();
    void GetTournaments();
    void FinishTournament(string id, Action<GameServerResponseStatus, M3TournamentDTO> callback,
        bool receiveReward = true);
    void OnTournamentAction();
    int GetActualScoreByType(M3TournamentType type);
    TournamentScoreData GetTournamnetScoreData();
    void OnConnected();
    M3Tournament GetFirstEndingTournament(bool checkForIcon);
}
