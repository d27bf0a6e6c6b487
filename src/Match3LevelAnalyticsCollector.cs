/*
 * Collects per-level match-3 statistics from gameplay callbacks and sends them to the analytics
 * controller when a level starts, completes or fails. The constructor records the level id,
 * challenge id, match-3 type and losing streak. OnLevelStart records the start time, the board
 * mechanics and the collect goals, then sends the start event. During play the On* methods add to
 * private counters, most of them only while _enabled is set and an AnalyticsController instance
 * exists. At the end, OnLevelComplete or OnLevelFail reads deposit and ad-view figures, clears
 * their per-level sources, and builds one LevelEndAnalyticsData from all counters for the end
 * event.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using M3Tournaments;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

public class Match3LevelAnalyticsCollector
{
    private LevelLogic _levelLogic;

    /// <summary>
    /// Uses per booster type, filled by OnUseBooster. It is still empty when the start event is
    /// built.
    /// </summary>
    private Dictionary<BoosterType, int> _boostsUsage = new Dictionary<BoosterType, int>();

    /// <summary>
    /// Goal progress taken from a CollectLevelLogic at level start. It stays null for other level
    /// logics, and then the end data carries no collect progress.
    /// </summary>
    private CollectLevelLogic.CollectingProgressData[] _collectData;
    /// <summary>
    /// Time.time at OnLevelStart. The end data's duration is measured from this value.
    /// </summary>
    private float _analyticsStartTime;

    private int _turnsRefillCount;
    private int _returnLizardCount;

    private bool _enabled;

    private int _m3LevelId;
    private string _challengeId;
    private int _boostersUsed;
    private int _refillCount;
    private int _movesAdded;
    private float _timeAdded;
    private int _coinsSpent;
    private int _coinsSpentConverted;
    private int _coinsEarned;
    private int _keysEarned;

    private int _depositsCount;
    private bool _newDepositor;
    private float _gross;
    private bool _isDepositor;
    private int _rewardedVideoViews;
    private int _losingStreak;
    private int _tilesCollected;
    private int _bombsExploded;
    private int _fruitmixesUsed;
    private string _mechString;
    /// <summary>
    /// Moves remaining as of the last CacheMovesCount call. The end data reads this value, not the
    /// live count.
    /// </summary>
    private int _cachedMovesCount;
    private bool _isTutorial;
    private int _energyCounter;

    private Match3Type _match3Type;

    /// <summary>
    /// Set when a tutorial completes and cleared on the next move-count change, so at most one
    /// post-tutorial move event is sent per completion.
    /// </summary>
    private string _fueKey;
    /// <summary>
    /// Stays null unless SetStreakStep is called, and is passed to the end data as is.
    /// </summary>
    private int? _streakStep;

    /// <summary>
    /// Adds refills and lizard returns. For example, 2 refills and 1 return report 3 tries.
    /// </summary>
    private int TotalTries { get { return _turnsRefillCount + _returnLizardCount; } }

    public Match3LevelAnalyticsCollector(LevelLogic levelLogic)
    {
        _levelLogic = levelLogic;
        _match3Type = Match3Engine.LevelLoadController.Match3Type;
        _enabled = true;
        _challengeId = AnalyticsUtils.GetChallengeId();
        _m3LevelId = _levelLogic.CurrLevelId;
        // Read once here, so changes to the streak during the level do not reach this level's
        // report.
        _losingStreak = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.LosingStreak;
    }

    /// <summary>
    /// The start event is sent before the mechanics and collect goals are gathered. The start data
    /// needs only the version, booster usage, challenge id and type.
    /// </summary>
    public void OnLevelStart()
    {
        _analyticsStartTime = Time.time;

        TrackLevelStart();

        var collector = new MechanicsCollector();
        collector.CollectMechanics(MonoSingleton<Match3Engine.FieldAssistant>.Instance.fieldData);
        _mechString = collector.MechanicsToString();

        CollectLevelLogic collect = _levelLogic as CollectLevelLogic;
        if (collect != null)
            _collectData = collect.Collecting;
    }

    /// <summary>
    /// This overload leaves coins and keys earned at their current values, which are zero unless
    /// the other overload set them.
    /// </summary>
    public void OnLevelComplete()
    {
        UpdateDepositsCount(); //update here, else will update in next level
        UpdateAdsViewCount();
        TrackLevelCompleted();
    }

    /// <summary>
    /// Coins and keys are copied before the end data is built, because TrackLevelCompleted reads
    /// these fields.
    /// </summary>
    public void OnLevelComplete(LevelFinishData lfd)
    {
        _coinsEarned = lfd.coins;
        _keysEarned = lfd.addKeys;
        UpdateDepositsCount(); //update here, else will update in next level
        UpdateAdsViewCount();
        TrackLevelCompleted();
    }

    public void OnLevelFail()
    {
        UpdateDepositsCount(); //update here, else will update in next level
        UpdateAdsViewCount();
        TrackLevelFailed();
    }

    public void OnTurnsRefill(GameSettings.DealForFail deal, bool fueMode = false)
    {
        // Counted even when analytics is off, so TotalTries stays correct. _refillCount is counted
        // only inside the guard.
        _turnsRefillCount++;

        if (_enabled && AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackUseTurnsRefill(deal.PackageIndex, deal.price);
            _refillCount++;
            // Added moves build up across refills. For example, two deals of 5 moves each make
            // _movesAdded 10. GetLevelEndAnalyticsData uses this total to split spent moves.
            _movesAdded += deal.moves;
            _timeAdded += deal.time;
            _coinsSpent += deal.price;

            // This total also receives booster list prices in OnUseBooster. It therefore equals
            // coins spent on refills and lizards plus the value of boosters used.
            _coinsSpentConverted += deal.price;
        }
    }

    public void OnReturnLizard(int price)
    {
        _returnLizardCount++;

        if (_enabled && AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackUseReturnLizard(price);
            _coinsSpent += price;

            _coinsSpentConverted += price;
        }
    }

    public void OnUseBooster(BoosterType type)
    {
        if (_enabled && AnalyticsController.HasInstance)
        {
            _boostersUsed++;
            // The first use of a type adds its key with a count of 1.
            if (_boostsUsage.ContainsKey(type))
                _boostsUsage[type]++;
            else
                _boostsUsage.Add(type, 1);

            // The price comes from game settings, not from what the player actually paid for the
            // booster.
            _coinsSpentConverted += ResourceManager.GetGameSettings().GetBoosterPrice(type);
        }
    }

    public void CacheMovesCount()
    {
        // Must run before OnLevelComplete or OnLevelFail. movesLeft, movesLeftTotal and the
        // spent-move split all read this snapshot.
        _cachedMovesCount = _levelLogic.MovesCount;
    }

    public void OnEnergyCollected()
    {
        _energyCounter++;
    }

    public void OnTilesCollected(int count)
    {
        _tilesCollected += count;

        // The log shows the running total and the increment, and only in debug mode.
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.LogFormat("Achievement Tiles Collected - {0} ( +{1} )", _tilesCollected, count);
    }

    public void OnBombsExploded(int count)
    {
        _bombsExploded += count;
    }

    public void OnFruitmixesUsed(int count)
    {
        _fruitmixesUsed += count;
    }

    public void SetStreakStep(int streakStep)
    {
        _streakStep = streakStep;
    }

    public void OnTutorStepSeen(FUEMechanic mechanic, int index)
    {
        // Marks the level as a tutorial in the end data, even when no analytics instance exists.
        _isTutorial = true;
        if (AnalyticsController.HasInstance)
            AnalyticsController.Instance.SendMatch3FUE(mechanic.name, index, false);
    }

    public void OnTutorStepDone(FUEMechanic mechanic, int index)
    {
        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.SendMatch3FUE(mechanic.name, index, true);
        
            // Each tutorial step index also indexes tournamentSteps. Only positive event ids are
            // tracked, so 0 marks a step with no tournament event.
            if (mechanic.tournamentSteps != null && mechanic.tournamentSteps.Length > 0)
            {
                int eventID = mechanic.tournamentSteps[index];
                if (eventID > 0)
                {
                    AnalyticsController.Instance.TrackTournamentTutorialSequence(eventID);
                }
            }
            
        }
    }

    public void OnTutorCompleted(string fueKey)
    {
        _fueKey = fueKey;
    }

    /// <summary>
    /// Only the first move-count change after a tutorial completes sends the event. Clearing the
    /// key afterwards keeps later moves from sending it again.
    /// </summary>
    public void OnMoveCountChanged()
    {
        if (!string.IsNullOrEmpty(_fueKey))
        {
            if (AnalyticsController.HasInstance)
                AnalyticsController.Instance.SendMoveAfterMatch3FUE(_fueKey);

            _fueKey = null;
        }
    }

    #region Stats helpers

    /// <summary>
    /// Copies the per-level purchase figures and then clears them. Each level therefore reports
    /// only deposits made since the previous report. It must run before the end data is built.
    /// </summary>
    private void UpdateDepositsCount()
    {
        var iAPHistory = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory;
        _depositsCount = iAPHistory.DepositsBeforeLevel;
        _newDepositor = iAPHistory.NewDepositBeforeLevel;
        _gross = iAPHistory.GrossBeforeLevel;
        _isDepositor = iAPHistory.IsDepositor();

        iAPHistory.ClearBeforeLevels();
    }

    private void UpdateAdsViewCount()
    {
        var ads = GameController.Instance.Ads;
        // Reports 1 or 0 rather than a count. The flag is then reset so the view is not counted
        // again for the next level.
        _rewardedVideoViews = ads.AdViewForLivesBeforeLevel ? 1 : 0;
        ads.AdViewForLivesBeforeLevel = false;
    }

    #endregion

    #region AnalyticsController calls

    private void TrackLevelStart()
    {
        if (_enabled && AnalyticsController.HasInstance)
            AnalyticsController.Instance.TrackLevelStart(_m3LevelId, GetLevelStartAnalyticsData(), _levelLogic.ABLevelData);
    }

    #endregion

    #region Analytics Data

    /// <summary>
    /// A failed level counts as near-win when the remaining-work score is at most 3. For example, 2
    /// missing nuts at 1 each plus 3 missing apples at 0.3 each give 2.9, which is near-win.
    /// </summary>
    private bool IsLevelNearWin()
    {
        float coef = CalculateIncompletedCoef();

        return coef <= 3f;
    }

    /// <summary>
    /// Adds the collect-goal score to the score of every mini logic. A level with neither scores 0,
    /// which always counts as near-win.
    /// </summary>
    private float CalculateIncompletedCoef()
    {
        float result = 0f;

        CollectLevelLogic collectLogic = _levelLogic as CollectLevelLogic;

        if (collectLogic != null)
            result += CalculateIncompletedCoef(collectLogic);

        foreach (var miniLogic in _levelLogic.GetMiniLogics())
        {
            result += CalculateIncompletedCoef(miniLogic);
        }

        return result;
    }

    /// <summary>
    /// Only a yogurt mini logic adds to the score, at 1 per yogurt item still on the field. Every
    /// other mini logic adds 0.
    /// </summary>
    private float CalculateIncompletedCoef(LevelMiniLogic miniLogic)
    {
        if (miniLogic is YogurtMiniLogic)
        {
            var items = MonoSingleton<FieldAssistant>.Instance.GetItems<Yogurt>();
            var count = items == null ? 0 : items.Count;

            return 1f * count;
        }

        return 0f;
    }

    /// <summary>
    /// Only goals with a positive shortfall count. Color-block goals are scored from the color
    /// blocks still on the board, not from the shortfall, and this is added once per such goal.
    /// </summary>
    private float CalculateIncompletedCoef(CollectLevelLogic collectLogic)
    {
        float result = 0f;

        for (int i = 0; i < collectLogic.Collecting.Length; i++)
        {
            var data = collectLogic.Collecting[i];
            int missing = data.need - data.collected;

            if (missing > 0)
            {
                ChipType type = (ChipType)data.id;

                if (type == ChipType.ColorBlock)
                {
                    result += GetIncompletedCoefForColorBlocks();
                    continue;
                }

                result += missing * GetCoefByChipType(type);
            }
        }

        return result;
    }

    private float GetIncompletedCoefForPhotos()
    {
        int photos = 0;

        return 0.5f * photos;
    }

    /// <summary>
    /// Adds a constant from AnalyticsConstants for each color block whose level is above zero.
    /// Blocks at level 0 or below add nothing.
    /// </summary>
    private float GetIncompletedCoefForColorBlocks()
    {
        var colorBlocks = MonoSingleton<FieldAssistant>.Instance.GetChips<ColorBlock>();

        if (colorBlocks != null && colorBlocks.Count > 0)
        {
            return colorBlocks.Sum(x => x.GetLevel <= 0 ? 0f : AnalyticsConstants.GetStatsMissingColorBlock(x.GetLevel));
        }

        return 0f;
    }

    /// <summary>
    /// Yields elements with x outer and y inner. A null array yields nothing. Width and height must
    /// not exceed the array's bounds.
    /// </summary>
    private IEnumerable<T> GetItems<T>(T[,] array, int width, int height)
    {
        if (array != null)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    yield return array[x, y];
                }
            }
        }
    }

    /// <summary>
    /// Weights one missing unit of a goal. Fruits and photos weigh 0.3, jam weighs 3, and any type
    /// not listed weighs 0, so it never pushes a level away from near-win.
    /// </summary>
    private float GetCoefByChipType(ChipType chipType)
    {
        switch (chipType)
        {
            case ChipType.Cherry:
            case ChipType.Apple:
            case ChipType.Bilberry:
            case ChipType.Lemon:
            case ChipType.Grape:
            case ChipType.Raspberry:
            case ChipType.Photo:
                return 0.3f;
            case ChipType.Nut:
                return 1f;
            case ChipType.Ground:
                return 1f;
            case ChipType.Lizard:
                return 1f;
            case ChipType.Jam:
                return 3f;
            case ChipType.Ladybug:
                return 1f;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Reports version 0 when no level balance is loaded.
    /// </summary>
    private LevelStartAnalyticsData GetLevelStartAnalyticsData()
    {
        var analyticsData = new LevelStartAnalyticsData
        {
            levelVersion = MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance == null ? 0 : MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance.level_version,
            boostUsage = _boostsUsage,
            challengeId = _challengeId,
            match3Type = _match3Type
        };

        return analyticsData;
    }

    /// <summary>
    /// Builds the end payload from the counters and live game state. It also clears the
    /// bought-booster record, so each call reports only purchases made since the last clear.
    /// </summary>
    private LevelEndAnalyticsData GetLevelEndAnalyticsData(bool success)
    {
        var analyticsData = new LevelEndAnalyticsData
        {
            levelVersion = MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance == null ? 0 : MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance.level_version, //Level version
            levelDate = DateTimeUtils.ParseIntDate(MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance == null ? 0 : MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance.levelDate),
            isTutorial = _isTutorial,
            challengeId = _challengeId
        };

        // A challenge counts as completed only when this level is won and is the challenge's last
        // level.
        if (analyticsData.IsChallengeLevel())
        {
            var challenge = GameController.Instance.DailyChallenges.GetDailyChallengeById(analyticsData.challengeId);
            analyticsData.challengeCompleted = success && challenge.IsLastLevel(_m3LevelId);
        }

        if (_collectData != null)
        {
            analyticsData.collectProgress = new List<CollectLevelLogic.CollectingProgressData>();
            for (int i = 0; i < _collectData.Length; i++)
            {
                analyticsData.collectProgress.Add(_collectData[i]);
            }

            // Any yogurt goal is moved to the front of the list, and isYogurtProgress records
            // whether one was found.
            var yogurt = analyticsData.collectProgress.FirstOrDefault(x => x.id == (int)ChipType.Yogurt);

            if (yogurt != null)
            {
                analyticsData.collectProgress.Remove(yogurt);
                analyticsData.collectProgress.Insert(0, yogurt);
            }

            analyticsData.isYogurtProgress = yogurt != null;
        }

        analyticsData.energyCounter = _energyCounter;
        analyticsData.energySpeed = _levelLogic.MaxEnergyForRainbow;

        // movesLeft is filled only for a win with no fails. movesLeftTotal is filled for any win.
        analyticsData.movesLeft = success && _levelLogic.FailsCount == 0 ? _cachedMovesCount : 0;
        analyticsData.movesLeftTotal = success ? _cachedMovesCount : 0;
        analyticsData.durationSeconds = (int)(Time.time - _analyticsStartTime);
        analyticsData.tries = TotalTries;
        // Near-win is evaluated only for failures. A win is always reported as not near-win.
        analyticsData.isNearWin = !success && IsLevelNearWin();
        analyticsData.boostersUsed = _boostersUsed;
        analyticsData.boostUsage = _boostsUsage;

        analyticsData.boostBought = new Dictionary<BoosterType, int>();

        foreach (var pair in GameController.Instance.GameResources.GetBoughtBoosters())
        {
            analyticsData.boostBought.Add(pair.Key, pair.Value);
        }

        // Purchases are copied first and then cleared, so the copy in the payload survives the
        // clear.
        GameController.Instance.GameResources.ClearBoughtBoosters();

        analyticsData.refillCount = _refillCount;
        analyticsData.coinsSpent = _coinsSpent;
        analyticsData.coinsSpentConverted = _coinsSpentConverted;
        analyticsData.coinsEarned = _coinsEarned;
        analyticsData.keysEarned = _keysEarned;

        analyticsData.depositsCount = _depositsCount;
        analyticsData.newDepositor = _newDepositor;
        analyticsData.gross = _gross;
        analyticsData.isDepositor = _isDepositor;

        analyticsData.tilesCollected = _tilesCollected;
        analyticsData.bombsExploded = _bombsExploded;
        analyticsData.fruitmixesUsed = _fruitmixesUsed;

        analyticsData.rewardedVideoViews = _rewardedVideoViews;

        analyticsData.losingStreak = _losingStreak;
        analyticsData.mechString = _mechString;

        analyticsData.match3Type = _match3Type;

        analyticsData.isSuccess = success;

        analyticsData.balance = new BalanceParams();
        analyticsData.balance.FillParams(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);

        analyticsData.dailyGroupId = GetTournamentIdByType(M3Tournaments.M3TournamentType.Day);
        analyticsData.weeklyGroupId = GetTournamentIdByType(M3Tournaments.M3TournamentType.Week);
        analyticsData.monthlyGroupId = GetTournamentIdByType(M3Tournaments.M3TournamentType.Month);

        // Probabilities are summed per fruit number, so duplicate entries for one number add
        // together.
        foreach (var fruit in MonoSingleton<Match3Engine.LevelLoadController>.Instance.currFieldData.fruits)
        {
            if (!analyticsData.ratios.ContainsKey(fruit.num))
                analyticsData.ratios.Add(fruit.num, 0);

            analyticsData.ratios[fruit.num] += fruit.probability;
        }

        analyticsData.movesTotal = MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance == null ? 0 : MonoSingleton<Match3Engine.LevelLoadController>.Instance.currLevelBalance.steps;

        // Assumes the level's own moves are used up before the added ones. With 20 steps and no
        // added moves, 5 left gives 15 spent. With 5 added and 2 left, it gives 20 spent and 3
        // added moves spent.
        if (_movesAdded == 0)
        {
            analyticsData.movesSpent = analyticsData.movesTotal - _cachedMovesCount;
        }
        else
        {
            analyticsData.movesSpent = analyticsData.movesTotal;
            analyticsData.addMovesSpent = _movesAdded - _cachedMovesCount;
        }

        // Overwrites the type recorded at construction with the current static value. The payload
        // therefore carries the type as it is at level end.
        analyticsData.match3Type = Match3Engine.LevelLoadController.Match3Type;
        analyticsData.match3Key = Match3Engine.LevelLoadController.PromoType;
        analyticsData.streakStep = _streakStep;

        return analyticsData;
    }

    /// <summary>
    /// Returns null when the tournament is missing or expired, so the group id is left empty in
    /// that case.
    /// </summary>
    private string GetTournamentIdByType(M3TournamentType type)
    {
        var tournament = GameController.Instance.M3Tournaments.GetTournamentByType(type);
        if (tournament != null && !tournament.IsExpired)
        {
            return tournament.Id;
        }

        return null;
    }

    /// <summary>
    /// The tournament score event reuses the completion payload. It is sent only when the level
    /// earned tournament points and score data exists.
    /// </summary>
    private void TrackLevelCompleted()
    {
        if (_enabled && AnalyticsController.HasInstance)
        {
            LevelEndAnalyticsData analyticsData = GetLevelEndAnalyticsData(true);
            AnalyticsController.Instance.TrackLevelCompleted(_m3LevelId, analyticsData, _levelLogic.ABLevelData);

            if (_levelLogic.TournamentPoints > 0)
            {
                var sd = GameController.Instance.M3Tournaments.GetTournamnetScoreData();
                if (sd != null)
                {
                    sd.scoreReceived = _levelLogic.TournamentPoints;
                    AnalyticsController.Instance.TrackTournamentScore(_m3LevelId, analyticsData, _levelLogic.ABLevelData, sd);
                }
            }
        }
    }

    /// <summary>
    /// Builds the payload with success set to false, which enables the near-win check and zeroes
    /// the moves-left fields.
    /// </summary>
    private void TrackLevelFailed()
    {
        if (_enabled && AnalyticsController.HasInstance)
        {
            LevelEndAnalyticsData analyticsData = GetLevelEndAnalyticsData(false);
            AnalyticsController.Instance.TrackLevelFailed(_m3LevelId, analyticsData, _levelLogic.ABLevelData);
        }
    }

    #endregion
}
