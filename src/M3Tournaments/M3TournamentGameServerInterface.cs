/*
 * Wraps the game server's tournament endpoints. Each method builds a typed POST request with a
 * path and body and sends it through the API with the current credentials. It then converts the
 * server response into the callback's argument: the tournament list, the leaderboard, or the raw
 * status.
 */
using System;
using System.Collections.Generic;

namespace M3Tournaments
{
    /// <summary>
    /// The game server's match-3 tournaments: the list, scores, the leaderboard and finishing one.
    /// </summary>
    public class M3TournamentGameServerInterface : BaseGameServerInterface
    {
        public M3TournamentGameServerInterface(GameServerAPI api) : base(api)
        {
        }

        /// <summary>
        /// The callback gets null when the request fails.
        /// </summary>
        public void GetTournamentsList(Action<List<M3TournamentDTO>> callback)
        {
            // The list request has no body and sends an empty string.
            Post("m3t.list", string.Empty, callback);
        }

        public void PostScoreData(M3PostScoreDTO scoreData, Action<List<M3TournamentDTO>> callback)
        {
            Post("m3t.score", scoreData, callback);
        }

        public void GetLeaderboardData(Action<List<M3TournamentLeaderboard>> callback)
        {
            var request = new GameServerPostRequest<M3TournamentLeaderboardRD, List<M3TournamentLeaderboard>>
            {
                path = "m3t.leaderboard",
                postData = new M3TournamentLeaderboardRD(),
                callback = x => callback(x.status == GameServerResponseStatus.Ok ? x.value : null)
            };
            API.Post(request, CurrentCredentials);
        }

        public void Finish(string id, Action<GameServerResponseStatus, M3TournamentDTO> callback)
        {
            var request = new GameServerPostRequest<M3TournamentFinishRD, M3TournamentDTO>
            {
                path = "m3t.finish",
                postData = new M3TournamentFinishRD { id = id },
                callback = x => callback(x.status, x.value)
            };
            API.Post(request, CurrentCredentials);
        }

        /// <summary>
        /// The player's name on the leaderboards; the server answers it back.
        /// </summary>
        public void SetName(string name, Action<GameServerResponseStatus> callback)
        {
            var request = new GameServerPostRequest<M3TournamentNameRD, M3TournamentNameRD>
            {
                path = "m3t.name",
                postData = new M3TournamentNameRD { name = name },
                callback = x => callback(x.status)
            };
            API.Post(request, CurrentCredentials);
        }

        private void Post<T>(string path, T postData, Action<List<M3TournamentDTO>> callback)
        {
            var request = new GameServerPostRequest<T, M3TournamentRD>
            {
                path = path,
                postData = postData,
                callback = x => callback(x.status == GameServerResponseStatus.Ok && x.value != null ? x.value.m3TournamentsData : null)
            };
            API.Post(request, CurrentCredentials);
        }
    }
}
