/*
 * Implements the same tournament controller interface without any server traffic. Fixed tournament
 * and leaderboard data are built in code and passed to callbacks synchronously. UpdateTournaments
 * ignores its argument and fills a per-type dictionary with three tournaments whose end times are
 * offsets from the current server time. GetTournamentByType returns only what that dictionary
 * holds, so it yields null until UpdateTournaments has run. Scoring, posting, finishing and dialog
 * methods do nothing or return 0 or null.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using M3Tournaments;
using UnityEngine;

public class MockMatch3TournamentController : IMatch3TournamentController, IGameUnit
{
    /// <summary>
    /// Holds one tournament per type, created on the first UpdateTournaments and updated in place
    /// after that.
    /// </summary>
    private Dictionary<M3TournamentType, M3Tournament> _dict = new Dictionary<M3TournamentType, M3Tournament>();

    /// <summary>
    /// Builds three DTOs with ids d1, w1 and m1 and fixed endTime values, leaving every other field
    /// at its default. The callback runs synchronously, so a null callback throws a
    /// NullReferenceException.
    /// </summary>
    public void GetTournamentData(Action<M3TournamentRD> callback)
    {
        M3TournamentRD res = new M3TournamentRD()
        {
            m3TournamentsData = new List<M3TournamentDTO>(3)
            {
                new M3TournamentDTO {
                    m3TourId = "d1",
                        m3TourType = M3TournamentType.Day,
                        endTime = 12121
                },
                new M3TournamentDTO
                {
                    m3TourId = "w1",
                        m3TourType = M3TournamentType.Week,
                        endTime = 33242
                },
                new M3TournamentDTO
                {
                    m3TourId = "m1",
                        m3TourType = M3TournamentType.Month,
                        endTime = 62121
                }
            }
        };

        callback.Invoke(res);
    }


    /// <summary>
    /// Always reports success. The Day board has id "fake_day", ten entries and the player at rank
    /// 1. The Week board has ten entries with the player at rank 10. The Month board has three
    /// entries with the player at rank 1, and neither of the last two sets an id.
    /// </summary>
    public void GetLeaderboardData(Action<bool, List<M3TournamentLeaderboard>> callback)
    {
        var list = new List<M3TournamentLeaderboard>()
        {
            new M3TournamentLeaderboard() {
                id = "fake_day",
                type = M3TournamentType.Day,
                list = new List<M3TournamentLeaderboardDTO>(3)
                {
                    new M3TournamentLeaderboardDTO() {
                        id = "1",
                        name = "pl1",
                        rank = 1,
                        score = 25000,
                        mine = true
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "2",
                        name = "pl2",
                        rank = 2,
                        score = 15000,

                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "3",
                        name = "pl3",
                        rank = 3,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "4",
                        name = "pl4",
                        rank = 4,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "5",
                        name = "pl5",
                        rank = 5,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "6",
                        name = "pl6",
                        rank = 6,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "7",
                        name = "pl7",
                        rank = 7,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "8",
                        name = "pl8",
                        rank = 8,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "9",
                        name = "pl9",
                        rank = 9,
                        score = 5000,
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "10",
                        name = "pl10",
                        rank = 10,
                        score = 5000,
                    },
                },
                totalCount = 10

            },
            new M3TournamentLeaderboard() {
                type = M3TournamentType.Week,
                list = new List<M3TournamentLeaderboardDTO>(3)
                {
                    new M3TournamentLeaderboardDTO {
                        id = "1",
                        name = "pl1",
                        rank = 1,
                        score = 25000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "2",
                        name = "pl2",
                        rank = 2,
                        score = 15000

                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "3",
                        name = "pl3",
                        rank = 3,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "4",
                        name = "pl4",
                        rank = 4,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "5",
                        name = "pl5",
                        rank = 5,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "6",
                        name = "pl6",
                        rank = 6,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "7",
                        name = "pl7",
                        rank = 7,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "8",
                        name = "pl8",
                        rank = 8,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "9",
                        name = "pl9",
                        rank = 9,
                        score = 5000
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "10",
                        name = "pl10",
                        rank = 10,
                        score = 5000,
                        mine = true
                    }
                 },
                totalCount = 10
            },
            new M3TournamentLeaderboard() {
                type = M3TournamentType.Month,
                list = new List<M3TournamentLeaderboardDTO>(3)
                {
                    new M3TournamentLeaderboardDTO {
                        id = "1",
                        name = "pl1",
                        rank = 1,
                        score = 250,
                        mine = true
                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "2",
                        name = "pl2",
                        rank = 2,
                        score = 150

                    },
                    new M3TournamentLeaderboardDTO
                    {
                        id = "3",
                        name = "pl3",
                        rank = 3,
                        score = 50
                    }
                }
            }
        };

        callback.Invoke(true, list);
    }

    public void PostPendingScore(Action callback = null)
    {
        //NOP
    }

    /// <summary>
    /// The score is discarded, so GetActualScoreByType stays 0 however many levels are played.
    /// </summary>
    public void PostScore(int score, Action callback = null)
    {
        //NOP
    }

    /// <summary>
    /// No rewards are granted and no result dialog opens here.
    /// </summary>
    public void TakeTournamentRewards()
    {
        //NOP
    }
    
    public void OnGameReset()
    {
        //NOP
    }

    public void OnGameStart()
    {
        //NOP
    }

    public void OnLevelChanged(string levelName)
    {
        //NOP
    }

    public void OnGameEvent(GameEventArgs args)
    {
        //NOP
    }

    public void UpdateTournaments(List<M3TournamentDTO> list)
    {
        // The argument is replaced before use. End times of server time plus 1000, 2000 and 3000
        // put all three in the future when created.
        list =  new List<M3TournamentDTO>()
        {
            new M3TournamentDTO() {
                m3TourId = "d1",
                endTime = GameServer.Instance.GetServerTime().value + 1000,
                m3TourType = M3TournamentType.Day
            },
            new M3TournamentDTO() {
                m3TourId = "w1",
                endTime = GameServer.Instance.GetServerTime().value + 2000,
                m3TourType = M3TournamentType.Week
            },
            new M3TournamentDTO() {
                m3TourId = "m1",
                endTime = GameServer.Instance.GetServerTime().value + 3000,
                m3TourType = M3TournamentType.Month
            }
        };

        for (int i = 0; i < list.Count; i++)
        {
            M3TournamentDTO m3t = list[i];
            // A type gets an entry the first time it is seen. Later calls reuse that instance, so
            // repeated calls only refresh its state.
            if (!_dict.ContainsKey (m3t.m3TourType))
            {
                _dict.Add (m3t.m3TourType, new M3Tournament (m3t.m3TourType));
            }
            // The bool from UpdateState is ignored, and no UI notification or reward step follows.
            _dict[m3t.m3TourType].UpdateState (m3t);
        }      
    }

    public M3Tournament GetTournamentByType(M3TournamentType type)
    {
        // Returns null for a type UpdateTournaments has not stored.
        return !_dict.ContainsKey (type) ? null : _dict [type];
    }

    /// <summary>
    /// No request is made, so UpdateTournaments is never reached from here.
    /// </summary>
    public void GetTournaments()
    {
        
    }

    /// <summary>
    /// The callback is never invoked, so a caller waiting on it gets no reply.
    /// </summary>
    public void FinishTournament(string id, Action<GameServerResponseStatus, M3TournamentDTO> callback, bool receiveReward = true)
    {
        
    }
    
    /// <summary>
    /// No dialog is opened and no first-use flag is changed.
    /// </summary>
    public void OnTournamentAction()
    {
        
    }

    /// <summary>
    /// Always 0, matching PostScore discarding scores.
    /// </summary>
    public int GetActualScoreByType(M3TournamentType type)
    {
        return 0;
    }

    /// <summary>
    /// Always null, so callers see no intermediate tournament results.
    /// </summary>
    public TournamentScoreData GetTournamnetScoreData()
    {
        return null;
    }

    public void OnConnected() {}

    /// <summary>
    /// Always null, whatever checkForIcon is, so no ending-soon tournament is reported.
    /// </summary>
    public M3Tournament GetFirstEndingTournament(bool checkForIcon)
    {
        return null;
    }
}
