/*
 * Receives server check data, tournament DTO lists, timer updates and connection status changes.
 */
using System.Collections.Generic;
using M3Tournaments;

public interface IGameServerEventHandler
{
    void OnCheckDataReceived(CheckData checkData);
    void OnM3TournamentDataReceived(List<M3TournamentDTO> m3Tournaments);
    void OnGameServerTimerUpdated();
    void ConnectionStatusChanged(bool isConnected);
}
