/*
 * Tracks the player's Day, Week and Month match-3 tournaments against a game server. Server lists
 * flow into UpdateTournaments, which keeps one active tournament per type in a three-slot array
 * and the ended ones in a dictionary keyed by server id. Level scores build up in a pending total
 * that is written to the save data and posted together with a "|"-separated snapshot of the last
 * known per-type scores. A successful post clears the pending total and feeds the server's reply
 * back into UpdateTournaments. Update polls for expiry and re-requests the list after a randomized
 * delay, which OnGameReset picks while restoring any saved pending score. Ended tournaments with
 * no reward due are finished on the server at once, and the rest are handed to a result dialog.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using M3Tournaments;
using UnityEngine;

using Random = UnityEngine.Random;

public class Match3TournamentsController : IMatch3TournamentController, IUpdateableUnit, IGameUnit
{
    /// <summary>
    /// Bounds, in seconds of Time.time, for the random delay between list re-requests while a
    /// tournament is expired.
    /// </summary>
    private const float MIN_REQUEST_DELAY = 60f;
    private const float MAX_REQUEST_DELAY = 70f;

    /// <summary>
    /// Indexed by (int)M3TournamentType, so the Day, Week and Month values must fall in 0..2. A
    /// slot stays null until the server first reports that type in progress.
    /// </summary>
    private M3Tournament[] _activeTournaments = new M3Tournament[3];
    /// <summary>
    /// Keyed by server tournament id, so several ended tournaments of the same type can wait
    /// together. An entry is removed only when the finish request returns Ok with data or
    /// GameError.
    /// </summary>
    private Dictionary<string, M3Tournament> _finishedTournaments = new Dictionary<string, M3Tournament> ();
    /// <summary>
    /// A single args instance is reused for every TournamentUpdated notification.
    /// </summary>
    private UIEventsArgs _caсhedUIEvent = new UIEventsArgs() { eventType = UIEventType.TournamentUpdated }; 

    /// <summary>
    /// While true, PostPendingScore sends nothing and the score stays pending. UpdateTournaments
    /// sets it and it is persisted in the save item.
    /// </summary>
    private bool _frozenPost;

    /// <summary>
    /// Score earned since the last successful post. It and _levels are reset only in OnPostScore.
    /// </summary>
    private int _pendingScore;
    private int _levels;
    /// <summary>
    /// Day|Week|Month scores sent with each post. Before the first list arrives, it also supplies
    /// GetActualScoreByType.
    /// </summary>
    private string _prevScores;

    /// <summary>
    /// Once set, GetActualScoreByType reads live tournament scores instead of the saved snapshot.
    /// </summary>
    private bool _tournamentsReceived;
    /// <summary>
    /// Limits the restore from the save to the first call.
    /// </summary>
    private bool _pendingScoresUpdated;

    private List<M3TournamentLeaderboard> _leaderboard;

    /// <summary>
    /// Time.time after which Update may request again. Starting at 0, the first expiry triggers a
    /// request right away.
    /// </summary>
    private float _lastGetRequestTime;
    private float _getRequestDelay;

    /// <summary>
    /// Merges a server list into the active slots and the finished dictionary. It then updates the
    /// freeze flag, refreshes the save when nothing is pending, and notifies the UI and takes
    /// rewards only if something changed.
    /// </summary>
    public void UpdateTournaments(List<M3TournamentDTO> list)
    {
        _tournamentsReceived = true;

        bool tournamentsActivesChanged = false;
        for (int i = 0; i < list.Count; i++)
        {
            M3TournamentDTO m3t = list[i];
            if (m3t.status == M3TournamentStatus.Progress)
            {
                // A type's slot is created on its first Progress entry. Later lists update the
                // same instance in place.
                if(!ActiveTournamentsContainsKey(m3t.m3TourType))
                {
                    ActiveTournamentsAdd(new M3Tournament(m3t.m3TourType));
                    tournamentsActivesChanged = true;
                }

                M3Tournament tournament = ActiveTournamentsGet(m3t.m3TourType);
                // The bool returned by UpdateState is ORed in, so any single reported change
                // triggers the notification below.
                tournamentsActivesChanged |= tournament.UpdateState(m3t);
            }

            if (m3t.status == M3TournamentStatus.End)
            {
                // A DTO whose status is neither Progress nor End is ignored entirely.
                if (!_finishedTournaments.ContainsKey(m3t.m3TourId))
                {
                    _finishedTournaments.Add(m3t.m3TourId, new M3Tournament(m3t.m3TourType));
                    tournamentsActivesChanged = true;
                }

                M3Tournament tournament = _finishedTournaments[m3t.m3TourId];
                tournamentsActivesChanged |= tournament.UpdateState(m3t);
            }
        }

        // If nothing has expired, posting is unfrozen. If something expired and nothing is
        // pending, posting freezes. With an expiry and a pending score, the old value is kept,
        // e.g. pending 500 with _frozenPost false stays postable.
        bool hasTournamentExpired = UpdateExpired();
        if (!hasTournamentExpired || _pendingScore == 0)
        {
            _frozenPost = hasTournamentExpired;
        }

        // With nothing left to post, the snapshot is taken from the fresh scores and the save is
        // overwritten without a pending amount.
        if (_pendingScore == 0)
        {
            _prevScores = GetPrevScoreString();
            ClearSavePendingScore();
        }

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("Update tournaments " + tournamentsActivesChanged);
        }

        if(tournamentsActivesChanged)
        {
            UIMainController.Instance.NotifyActiveWindows(_caсhedUIEvent);
        }
        
        // Runs after the UI notification and only on change, so an identical repeat list does not
        // reopen result dialogs.
        if (tournamentsActivesChanged)
        {
            TakeTournamentRewards();
        }
    }

    /// <summary>
    /// Returns null for a type the server has not yet reported in progress.
    /// </summary>
    public M3Tournament GetTournamentByType(M3TournamentType type)
    {
        return _activeTournaments[(int) type]; 
    }

    /// <summary>
    /// The callback receives a success flag and the stored leaderboard. After a failed request,
    /// that is the previous list, or null if none ever loaded.
    /// </summary>
    public void GetLeaderboardData(Action<bool, List<M3TournamentLeaderboard>> callback)
    {
        GameServer
            .Instance
            .M3Tournament
            .GetLeaderboardData((list) => OnGetLeaderboardData(list, callback));
    }

    /// <summary>
    /// Posts even when the pending score is 0. The reply is handled by OnPostScore.
    /// </summary>
    public void PostPendingScore(Action callback = null)
    {
        if (_frozenPost)
        {
            return;
        }

        M3PostScoreDTO postScoreData = new M3PostScoreDTO
        {
            prevScores = _prevScores,
            add = _pendingScore,
        };

        GameServer
            .Instance
            .M3Tournament
            .PostScoreData(postScoreData, (res) => OnPostScore(res, callback));
    }

    public void PostScore(int score, Action callback = null)
    {
        // The score is saved before the post is sent, so a failed or frozen post keeps it for a
        // later retry from OnGameReset.
        _pendingScore += score;
        _levels++;
        SavePendingScore();
        // A level played for the tournaments: the first start dialog is done with.
        MonoSingleton<StorageController>.Instance.Progress.AddFUEFlags(ProgressData.FUEFlags.TournamentLevelCompleted);
        
        PostPendingScore(callback);
    }

    /// <summary>
    /// Finishes tournaments that earn nothing right away without a reward. For each eligible one,
    /// it queues a TournamentResultDialog with the tournament as its argument.
    /// </summary>
    public void TakeTournamentRewards()
    {
        if (_finishedTournaments.Count == 0)
        {
            return;
        }

        foreach (M3Tournament m3t in _finishedTournaments.Values)
        {
            if (!IsUserShouldReceiveRewardForTournament(m3t.Score))
            {
                FinishTournament(m3t.Id, null, false);
            }
            else
            {
                if (ResourceManager.GetGeneralSettings().DebugMode)
                {
                    Debug.Log("Show Finish Popup");
                }
                
                Debug.Log("TournamentResultDialog");
                
                ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("TournamentResultDialog", 
                        res =>
                        {
                            return;
                        }, m3t);
            }
        }
    }

    /// <summary>
    /// A null reply is dropped and the current state is kept.
    /// </summary>
    public void GetTournaments()
    {
        GameServer
            .Instance
            .M3Tournament
            .GetTournamentsList(x =>
            {
                if (x != null)
                {
                    UpdateTournaments(x);
                }
            });
    }

    /// <summary>
    /// The id is captured so a GameError reply can still remove the entry when the DTO is missing.
    /// </summary>
    public void FinishTournament(string id, Action<GameServerResponseStatus, M3TournamentDTO> callback, bool receiveReward = true)
    {
        GameServer
            .Instance
            .M3Tournament
            .Finish(id, (x, y) => OnTournamentFinish(id, x, y, callback, receiveReward));
    }

    /// <summary>
    /// Does nothing when tournaments are disabled. Otherwise it picks one dialog from readiness and
    /// the first-use flags. PostScore adds TournamentLevelCompleted, and this method adds
    /// TournamentStarted right after queuing the second start dialog.
    /// </summary>
    public void OnTournamentAction()
    {
        if (!MonoSingleton<GameController>.Instance.IsTournamentEnabled())
        {
            return;
        }

        ManagerLocator.Get<IDialogManager>().StopShowQueue = false;
        if (!MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
        {                
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("TournamentNotAvailableDialog");
        }
        else if (FueUtils.CheckFUEFlags(MonoSingleton<StorageController>.Instance.Progress.FUE, ProgressData.FUEFlags.None, ProgressData.FUEFlags.TournamentLevelCompleted))
        {
            // This dialog is opened directly rather than queued, unlike the other branches.
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("TournamentStart1Dialog");
        }
        else if (FueUtils.CheckFUEFlags(MonoSingleton<StorageController>.Instance.Progress.FUE, ProgressData.FUEFlags.None, ProgressData.FUEFlags.TournamentStarted))
        {
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("TournamentStart2Dialog");
            MonoSingleton<StorageController>.Instance.Progress.AddFUEFlags(ProgressData.FUEFlags.TournamentStarted);
        }
        else
        {
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("TournamentRatingDialog");
        }
    }

    /// <summary>
    /// Adds the pending score to the known score. Before any list arrives, with _prevScores
    /// "120|300|0" and pending 50, Week gives 300 + 50 = 350. After that, an empty slot counts as
    /// 0.
    /// </summary>
    public int GetActualScoreByType(M3TournamentType type)
    {
        if (_tournamentsReceived)
        {
            M3Tournament t = GetTournamentByType(type);
            int actualScore = t == null ? 0 : t.Score;
            return actualScore + _pendingScore;
        }
        else
        {
            return GetPrevSavedScoreByType(type) + _pendingScore;
        }
    }

    /// <summary>
    /// Returns null when the player is not ready or when all three types are missing or expired.
    /// </summary>
    public TournamentScoreData GetTournamnetScoreData()
    {
        if (!MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
        {
            return null;
        }

        TournamentScoreData res = new TournamentScoreData();

        for (int i = 0; i < _activeTournaments.Length; i++)
        {
            res.DayIntermediateRD = GetIntermediateResultData(M3TournamentType.Day);
            res.WeekIntermediateRD = GetIntermediateResultData(M3TournamentType.Week);
            res.MonthIntermediateRD = GetIntermediateResultData(M3TournamentType.Month);
        }

        res.isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();

        return res.DayIntermediateRD == null && res.WeekIntermediateRD == null && res.MonthIntermediateRD == null
            ? null : res;
    }

    #region Intermediate Result

    /// <summary>
    /// Expired tournaments are left out even while they still occupy their slot.
    /// </summary>
    private TournamentIntermediateResultData GetIntermediateResultData(M3TournamentType type)
    {
        M3Tournament tournament = ActiveTournamentsGet(type);
        if (tournament != null && !tournament.IsExpired)
        {
            return GetIntermediateResultData(tournament);
        }

        return null;
    }

    #endregion
    
    public void OnConnected() {}


    #region Reward Check
    
    /// <summary>
    /// Both readiness and a positive score are required. A score of 0 means the tournament is
    /// finished silently with no dialog.
    /// </summary>
    private bool IsUserShouldReceiveRewardForTournament(int tournamentScore)
    {
        return MonoSingleton<GameController>.Instance.IsUserReadyForTournaments() && tournamentScore > 0;
    }
    
    #endregion
    
    /// <summary>
    /// Returns the tournament ending soonest. With checkForIcon, it does so only if under
    /// minutesToShowIcon remain: end 10000 and server time 9400 leave 600 s, or 10 minutes, which
    /// passes a setting of 15. An end already passed gives a negative span, which also passes.
    /// </summary>
    public M3Tournament GetFirstEndingTournament(bool checkForIcon)
    {
        // Returns null here because the private overload reads the tournaments through
        // GameController.
        if (!MonoSingleton<GameController>.HasInstance)
            return null;
        
        M3Tournament m3t = GetFirstEndingTournament();

        if (m3t != null)
        {
            var timeLeft = new TimeSpan(0, 0, m3t.EndTournamentTime - GameServer.Instance.GetServerTime().value);

            if (!checkForIcon ||
                timeLeft.TotalMinutes <= ResourceManager.GetTournamentSettings().minutesToShowIcon)
                return m3t;
        }

        return null;
    }

    public void OnGameReset()
    {
        // The snapshot is taken from current tournaments first. If a save exists,
        // TryUpdatePendingScoresFromSave then replaces it with the saved one.
        _prevScores = GetPrevScoreString();
        if (TryUpdatePendingScoresFromSave())
        {
            PostPendingScore();
        }

        _getRequestDelay = Random.Range(MIN_REQUEST_DELAY, MAX_REQUEST_DELAY);
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        // The tournament list is requested each time GardenScene loads.
        if ("GardenScene".Equals(levelName))
        {
            GetTournaments();
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public void Update()
    {
        bool hasTournamentExpired = UpdateExpired();
        // Re-requests only while an active tournament is expired, and at most once per delay. At
        // Time.time 100 with a delay of 65, the next request waits until after 165.
        if (hasTournamentExpired && Time.time > _lastGetRequestTime)
        {
            _lastGetRequestTime = Time.time + _getRequestDelay;
            GetTournaments();
        }
    }

    /// <summary>
    /// Marks tournaments whose end time has passed by server time and sends one TournamentExpired
    /// event for each. The result only reflects tournaments already expired when the loop reached
    /// them, so one marked here is counted on the next call.
    /// </summary>
    private bool UpdateExpired()
    {
        bool expRes = false;
        for (int i = 0; i < _activeTournaments.Length; i++)
        {
            M3Tournament m3t = _activeTournaments[i];
            if (m3t != null)
            {
                expRes |= m3t.IsExpired;
                if (!m3t.IsExpired)
                {
                    if (GameServer.Instance.GetServerTime().value > m3t.EndTournamentTime)
                    {
                        m3t.IsExpired = true;
                        UIMainController.Instance.NotifyActiveWindows(new UIEventsTournamentArgs()
                            { eventType = UIEventType.TournamentExpired, TournamentType = _activeTournaments[i].Type});
                    }
                }
            }
        }

        return expRes;
    }

    private string GetPrevScoreString()
    {
        // Expired or missing types write 0. For example, Day 120 with Week expired and no Month
        // gives "120|0|0".
        return string.Format("{0}|{1}|{2}", GetPrevScoreForNotExpiredTournamentByType(M3TournamentType.Day), GetPrevScoreForNotExpiredTournamentByType(M3TournamentType.Week), GetPrevScoreForNotExpiredTournamentByType(M3TournamentType.Month));
    }
    
    #region Developer API 

    /// <summary>
    /// A null list reports false but keeps the previously stored leaderboard.
    /// </summary>
    private void OnGetLeaderboardData(List<M3TournamentLeaderboard> list, Action<bool, List<M3TournamentLeaderboard>> callback)
    {
        bool isSucceed = list != null;
        if (list != null)
        {
            _leaderboard = list;
        }

        if (callback != null)
        {
            callback.Invoke(isSucceed, _leaderboard);
        }
    }

    /// <summary>
    /// On a null reply nothing is reset and the callback is not invoked, so the score stays
    /// pending. Zeroing before UpdateTournaments makes that call refresh the snapshot and clear the
    /// save.
    /// </summary>
    private void OnPostScore(List<M3TournamentDTO> res, Action callback)
    {
        if (res != null)
        {
            _pendingScore = 0;
            _levels = 0;
            UpdateTournaments(res);
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    /// <summary>
    /// Other statuses keep the entry, so a later TakeTournamentRewards tries again. The callback is
    /// invoked for every status.
    /// </summary>
    private void OnTournamentFinish(string id, GameServerResponseStatus status, M3TournamentDTO m3t, Action<GameServerResponseStatus, M3TournamentDTO> callback, bool receiveReward)
    {
        if (status == GameServerResponseStatus.Ok)
        {
            if (m3t != null)
            {
                // Analytics runs before the Remove below because GetTournamentResultData reads the
                // dictionary entry.
                if (AnalyticsController.HasInstance &&
                    _finishedTournaments.ContainsKey(m3t.m3TourId) &&
                    IsUserShouldReceiveRewardForTournament(m3t.score))
                {
                    TournamentResultData trd = GetTournamentResultData(m3t);
                    AnalyticsController.Instance.TrackTournamentResult(trd);
                }
                
                if (_finishedTournaments.ContainsKey(m3t.m3TourId))
                {
                    if (receiveReward)
                    {
                        M3Tournament tourn = _finishedTournaments[m3t.m3TourId];
                        if (tourn.rewards != null)
                        {
                            RewardsList list = tourn.GetRewardList();
                            if (list != null)
                            {
                                list.ReceiveAllRewards(RewardSourceType.Tournament);
                                // The save runs right after rewards are granted and before the
                                // entry is removed.
                                MonoSingleton<StorageController>.Instance.SaveAll(false);
                                if (AnalyticsController.HasInstance)
                                {
                                    string location = string.Format("tournament_{0}", tourn.Id);
                                    AnalyticsController.Instance.TrackReward(list, location, "location");
                                }
                            }
                        }
                    }

                    _finishedTournaments.Remove(m3t.m3TourId);
                }
            }
        }
        else if(status == GameServerResponseStatus.GameError)
        {
            _finishedTournaments.Remove(id);
        }

        if (callback != null)
        {
            callback.Invoke(status, m3t);
        }
    }

    /// <summary>
    /// A winner is a tournament with a reward that is not a consolation award. With no reward,
    /// rewardsList is null.
    /// </summary>
    private TournamentResultData GetTournamentResultData(M3TournamentDTO m3t)
    {
        M3Tournament tournament = _finishedTournaments[m3t.m3TourId];
        M3TournamentReward reward = tournament.GetM3Reward();
        TournamentResultData trd = new TournamentResultData()
        {
            level = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Engine.Match3Type.Default)
                .GetMatch3Level(),
            type = m3t.m3TourType,
            groupId = m3t.m3TourId,
            score = m3t.score,
            rank = m3t.position,
            isWinner = reward != null && !reward.consolationAward,
            rewardsList = reward == null ? null : new RewardsList(reward.rewards),
            isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor()
        };
        return trd;
    }

    private TournamentIntermediateResultData GetIntermediateResultData(M3Tournament m3t)
    {
        M3TournamentReward reward = m3t.GetM3Reward();
        TournamentIntermediateResultData iResData = new TournamentIntermediateResultData()
        {
            type = m3t.Type,
            groupId = m3t.Id,
            score = GetActualScoreByType(m3t.Type),
            rank = m3t.Position,
            isWinner = reward != null && !reward.consolationAward,
            rewardsList = reward == null ? null : new RewardsList(reward.rewards),
        };
        return iResData;
    }

    #endregion

    #region Save

    private void ClearSavePendingScore()
    {
        // Add and Levels are left at their defaults, which drops the saved pending score.
        M3TournamentSaveItem _save = new M3TournamentSaveItem
        {
            PrevScores = GetPrevScoreString(),
            Frozen = _frozenPost
        };

        MonoSingleton<StorageController>.Instance.SavesData.TB.M3Tournament = _save;
    }

    private void SavePendingScore()
    {
        M3TournamentSaveItem _save = new M3TournamentSaveItem
        {
            Add = _pendingScore,
            Levels = _levels,
            PrevScores = _prevScores,
            Frozen = _frozenPost
        };

        MonoSingleton<StorageController>.Instance.SavesData.TB.M3Tournament = _save;
    }

    /// <summary>
    /// Runs once per session. It returns true only when the save holds a positive pending score,
    /// which tells OnGameReset to post it.
    /// </summary>
    private bool TryUpdatePendingScoresFromSave()
    {
        if (!_pendingScoresUpdated)
        {
            _pendingScoresUpdated = true;
            M3TournamentSaveItem _save = MonoSingleton<StorageController>.Instance.SavesData.TB.M3Tournament;
            if (_save != null)
            {
                this._pendingScore = _save.Add;
                this._levels = _save.Levels;
                this._prevScores = _save.PrevScores;
                this._frozenPost = _save.Frozen;
                return _save.Add > 0;
            }
        }

        return false;
    }

    #endregion
    
    #region Helpers

    /// <summary>
    /// Indexes the snapshot by the type's int value. "120|300" gives 0 for Month because index 2 is
    /// beyond the two parts, and a non-numeric part also gives 0.
    /// </summary>
    private int GetPrevSavedScoreByType(M3TournamentType type)
    {
        if (string.IsNullOrEmpty(_prevScores))
        {
            return 0;
        }

        string[] scores = _prevScores.Split('|');
        if ((int)type >= scores.Length)
        {
            return 0;
        }

        int score;
        return !int.TryParse(scores[(int)type], out score) ? 0 : score;
    }

    private int GetPrevScoreForNotExpiredTournamentByType(M3TournamentType type)
    {
        M3Tournament tournament = GetTournamentByType(type);
        return tournament == null || tournament.IsExpired ? 0 : tournament.Score;
    }

    #endregion

    private bool ActiveTournamentsContainsKey(M3TournamentType type)
    {
        return _activeTournaments[(int) type] != null;
    }

    private void ActiveTournamentsAdd(M3Tournament m3t)
    {
        _activeTournaments[(int) m3t.Type] = m3t;
    }

    private M3Tournament ActiveTournamentsGet(M3TournamentType type)
    {
        return _activeTournaments[(int) type];
    }

    /// <summary>
    /// Picks the smallest EndTournamentTime and skips null slots. Because of &gt;=, a tie goes to
    /// the later of Day, Week and Month. It reads through GameController's M3Tournaments rather
    /// than this instance's array.
    /// </summary>
    private M3Tournament GetFirstEndingTournament()
    {
        int minTime = 0;
        M3Tournament res = null;

        M3Tournament[] tournaments =
        {
            MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3TournamentType.Day),
            MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3TournamentType.Week),
            MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3TournamentType.Month)
        };

        foreach (var tournament in tournaments)
        {
            if (tournament == null)
                continue;

            if (minTime == 0)
            {
                minTime = tournament.EndTournamentTime;
                res = tournament;
            }
            else if (minTime >= tournament.EndTournamentTime)
            {
                minTime = tournament.EndTournamentTime;
                res = tournament;
            }
        }

        return res;
    }
}
