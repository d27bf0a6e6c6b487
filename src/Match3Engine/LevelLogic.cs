using System;
using System.Collections;
using System.Collections.Generic;
using Match3Level;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine
{
    /// <summary>
    /// The rules of one level: moves, energy for rainbows, tournament points, the level's mini
    /// logics (mechanics that play their turn after each move) and the task handlers told of the
    /// first move, the win and the failure.
    /// </summary>
    public abstract class LevelLogic : MonoBehaviour
    {
        public int MaxEnergyForRainbow = 10;
        public float EndTPointsMultiplier = 1f;

        public bool ConvertLeftMovesToPowerups;
        public bool CheckLevelWasStarted;
        public bool RewardForLevelComplete;
        public bool NonSpentEnergyOnFinish;

        public Func<CollectItemData, bool> OnCollectItem;
        public event UnityAction<int> OnCollectEnergy;

        protected List<int> _lockReplaceIds = new List<int>();

        private readonly List<LevelMiniLogic> _miniLogics = new List<LevelMiniLogic>();
        private readonly List<IMatch3TaskLogicHandler> _handlers = new List<IMatch3TaskLogicHandler>();
        private int _movesCount;
        private int _energy;
        private bool _firstMoveDone;

        public int CurrLevelId { get; private set; }
        public int MovementId { get; private set; }
        public int FailsCount { get; private set; }
        public int TournamentPoints { get; private set; }
        public float TimeLeft { get; private set; }
        public bool Timed { get; private set; }
        public bool IsFinished { get; set; }
        public Match3LevelAnalyticsCollector AnalyticsCollector { get; private set; }
        public ABLevelData ABLevelData { get; private set; }

        public abstract bool IsComplete { get; }

        public int MovesCount
        {
            get => _movesCount;
            set
            {
                _movesCount = Mathf.Max(0, value);
                AnalyticsCollector?.CacheMovesCount();
            }
        }

        public abstract bool Collect(CollectItemData data);

        /// <summary>Sets the level up: its mini logics by the mechanics the field holds and its finish handler.</summary>
        public virtual void Initialize(int levelNum, FieldData fd)
        {
            CurrLevelId = levelNum;
            IsFinished = false;
            FailsCount = 0;
            TournamentPoints = 0;
            MovementId = 0;
            _energy = 0;
            _firstMoveDone = false;
            TimeLeft = LevelLoadController.Instance.currLevelBalance?.time ?? 0;
            Timed = TimeLeft > 0;
            UpdateEnergyBar();
            ABLevelData = GameController.HasInstance ? GameController.Instance.AB?.GetABLevelData(levelNum) : null;
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ClearCollectPanel();

            foreach (var miniLogic in _miniLogics)
                Destroy(miniLogic);
            _miniLogics.Clear();
            var fa = FieldAssistant.Instance;
            AddMiniLogic<YogurtMiniLogic>(fa.HasCachedItems(typeof(Yogurt)));
            AddMiniLogic<TransporterMiniLogic>(fa.GetSubstrates<Transporter>().Count > 0);
            AddMiniLogic<LizardMiniLogic>(fd.lizardSettings != null);
            AddMiniLogic<ButterflyMiniLogic>(fd.butterflySettings != null);
            AddMiniLogic<ColorBottleMiniLogic>(fa.GetChips<ColorBottle>().Count > 0);
            AddMiniLogic<SnailMiniLogic>(fa.HasCachedItems(typeof(Snail)));
            AddMiniLogic<IcebergMiniLogic>(fa.GetChips<Iceberg>().Count > 0);
            AddMiniLogic<PopcornMiniLogic>(fa.GetChips<PopcornBag>().Count > 0);
            AddMiniLogic<MossMiniLogic>(fa.GetChips<Moss>().Count > 0);
            AddMiniLogic<NutsMiniLogic>(fd.nuts != null);
            AddMiniLogic<JuiceMiniLogic>(fd.jam != null);
            AddMiniLogic<UmbrellaMiniLogic>(fd.umbrellaGoal != null);
            AddMiniLogic<CellphoneMiniLogic>(fd.cellphoneGoal != null);
            AddMiniLogic<BerryWithStarMiniLogic>(fd.starGoal1 != null);
            foreach (var miniLogic in _miniLogics)
                miniLogic.Initialize(fd);

            foreach (var handler in _handlers)
                EventManager.Instance.Unsubscribe(handler);
            _handlers.Clear();
            _handlers.Add(LevelLoadController.Instance.CurrSequenceLength > 0
                ? new SequenceLevelFinishHandler()
                : new LevelFinishHandler());
            foreach (var handler in FindObjectsOfType<MonoBehaviour>())
            {
                if (handler is IMatch3TaskLogicHandler taskHandler)
                    _handlers.Add(taskHandler);
            }
            if (GameController.HasInstance && GameController.Instance.SpecialEvents != null)
                _handlers.AddRange(GameController.Instance.SpecialEvents.GetParts<Match3TaskLogicEventPart>());

            _handlers.Sort((a, b) => a.Prior.CompareTo(b.Prior));
            foreach (var handler in _handlers)
            {
                handler.Init(this);
                EventManager.Instance.Subscribe(handler);
            }

            AnalyticsCollector = new Match3LevelAnalyticsCollector(this);
            foreach (var handler in _handlers)
            {
                handler.StartLevel();
                StartCoroutine(handler.SetExtraBoosters());
            }
            ApplyPreLevelBoosters();
        }

        /// <summary>
        /// The boosters picked in the level window are taken in: each is spent once and its chips put
        /// on the board (two bombs, a rainbow's lightning, dynamite, a depth bomb), then the pick is cleared.
        /// </summary>
        private void ApplyPreLevelBoosters()
        {
            if (!GameController.HasInstance)
                return;
            foreach (var type in new[] { BoosterType.DoubleIcecream, BoosterType.MixAndDouble, BoosterType.TripleAndDouble, BoosterType.IcecreamBox })
            {
                if (!GameController.Instance.IsBoosterSelected(type) || !GameController.Instance.UseBooster(type))
                    continue;
                AnalyticsCollector.OnUseBooster(type);
                if (type == BoosterType.MixAndDouble)
                    FieldAssistant.Instance.ReplaceRandomChipToRainbow(RandomSlotForRainbowCondition);
                else if (type == BoosterType.DoubleIcecream)
                    AddBombs(2, 1);
                else
                    AddBombs(1, type == BoosterType.TripleAndDouble ? 2 : 3);
            }
            GameController.Instance.ClearSelectedBoosters();
        }

        /// <summary>The level's task handlers answer EventManager's calls only while it lasts.</summary>
        private void OnDestroy()
        {
            foreach (var handler in _handlers)
                EventManager.Instance.Unsubscribe(handler);
        }

        /// <summary>A timed level's clock runs while it is played; at zero the level tries to finish.</summary>
        private void Update()
        {
            if (!Timed || IsFinished || !SessionAssistant.Instance.isPlaying)
                return;

            TimeLeft = Mathf.Max(0, TimeLeft - Time.deltaTime);
            if (TimeLeft <= 0)
                TryFinishLevel();
        }

        private void AddMiniLogic<T>(bool needed) where T : LevelMiniLogic
        {
            if (needed)
                _miniLogics.Add(gameObject.AddComponent<T>());
        }

        public List<LevelMiniLogic> GetMiniLogics()
        {
            return _miniLogics;
        }

        public bool HasMiniLogic<T>() where T : LevelMiniLogic
        {
            return GetMiniLogic<T>() != null;
        }

        public T GetMiniLogic<T>() where T : LevelMiniLogic
        {
            foreach (var miniLogic in _miniLogics)
            {
                if (miniLogic is T result)
                    return result;
            }

            return null;
        }

        public bool IsAllMiniLogicsComplete()
        {
            return _miniLogics.TrueForAll(m => m.IsComplete);
        }

        /// <summary>Something on the board moved for a player's action: the turn ends once the board settles.</summary>
        public void MovementIDChanged()
        {
            MovementId++;
        }

        public void OnMoveMade()
        {
            AnalyticsCollector.OnMoveCountChanged();
            if (_firstMoveDone)
                return;

            _firstMoveDone = true;
            AnalyticsCollector.OnLevelStart();
            foreach (var handler in _handlers)
                handler.OnFirstMove();
        }

        /// <summary>The board settled after a move: mechanics play their turn, then the level is won or lost.</summary>
        public void OnTurnEnd()
        {
            if (IsFinished)
                return;

            foreach (var miniLogic in _miniLogics)
                miniLogic.Process();

            TryFinishLevel();
        }

        /// <summary>Wins when every goal is reached, fails when no move is left, a mechanic failed the level or the time is up.</summary>
        public void TryFinishLevel()
        {
            if (IsFinished || !SessionAssistant.Instance.isPlaying)
                return;

            if (IsComplete)
            {
                SessionAssistant.Instance.FinishLevel();
                StartCoroutine(FinishLevelRoutine(false));
            }
            else if (MovesCount <= 0 && SessionAssistant.Instance.CanIWait() || _miniLogics.Exists(m => m.IsFailed))
            {
                SessionAssistant.Instance.PauseSession();
                IsFinished = true;
                foreach (var handler in _handlers)
                    handler.OnLevelWasFailed();
                FailsCount++;
            }
            else if (Timed && TimeLeft <= 0 && SessionAssistant.Instance.CanIWait())
            {
                SessionAssistant.Instance.PauseSession();
                IsFinished = true;
                UIMainController.Instance.GetWindow<UITimeUpWindow>(UIConstants.WINDOW_TIME_UP)
                    .SetData(SessionAssistant.logic.Collecting, FailsCount).OpenWindow();
                FailsCount++;
            }
        }

        /// <summary>
        /// Plays out the won level: the moves left turn into bombs that go off (unless skipped or
        /// the level says not to), then the handlers get the result.
        /// </summary>
        public IEnumerator FinishLevelRoutine(bool skipBonus)
        {
            IsFinished = true;
            foreach (var handler in _handlers)
                handler.OnSendRewardsBeforeConvert();
            var session = SessionAssistant.Instance;
            var bonusBombs = 0;
            if (ConvertLeftMovesToPowerups && !skipBonus)
            {
                EndTPointsMultiplier = 2f;
                for (; MovesCount > 0; MovesCount--)
                {
                    var bomb = FieldAssistant.Instance.ReplaceRandomChipToPowerup(UnityEngine.Random.Range(0, 2), RandomSlotForBombCondition, true);
                    if (!bomb)
                        break;
                    bonusBombs++;
                    yield return new WaitForSeconds(0.1f);
                }

                foreach (var bomb in FieldAssistant.Instance.GetChips<Bomb>())
                {
                    while (!session.CanIWait())
                        yield return null;
                    if (bomb && bomb.parentSlot)
                        bomb.ActivatePowerupNow();
                }
            }

            while (!session.CanIWait())
                yield return null;

            var coins = LevelLoadController.Instance.currLevelBalance != null ? LevelLoadController.Instance.currLevelBalance.coins : 0;
            var data = new LevelFinishData(LevelLoadController.CurrentLevel, bonusBombs, 0, 0, RewardForLevelComplete ? coins : 0, TournamentPoints);
            foreach (var handler in _handlers)
                handler.OnLevelWasFinished(data);
        }

        /// <summary>Gives the player what was bought to go on after running out of moves or time.</summary>
        public void ApplyGoods(Goods goods)
        {
            if (goods is ExtraMoves extraMoves)
                AddExtraMoves(extraMoves.Count);
            else if (goods is ReturnLizards lizards)
                GetMiniLogic<LizardMiniLogic>()?.MoveLizardsDown(lizards.Count);
            else if (goods is ExtraBundle bundle)
            {
                AddExtraMoves(bundle.MovesCount);
                TimeLeft += bundle.TimeAdd;
                AddBombs(bundle.BombsCount, 1);
                AddBombs(bundle.DynamiteCount, 2);
                AddBombs(bundle.WarheadsCount, 3);
            }

            IsFinished = false;
            SessionAssistant.Instance.isPlaying = true;
            ControlAssistant.Instance.UnlockInput();
            // The dialog that sold the goods hid the HUD; the level goes on with it.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowHUD();
        }

        private void AddBombs(int count, int radius)
        {
            for (var i = 0; i < count; i++)
                FieldAssistant.Instance.ReplaceRandomChipToPowerup(radius, RandomSlotForBombCondition, true);
        }

        public void AddExtraMoves(int count)
        {
            MovesCount += count;
        }

        public void CollectEnergy(int count, Chip from)
        {
            _energy += count;
            AnalyticsCollector.OnEnergyCollected();
            OnCollectEnergy?.Invoke(count);
            if (_energy >= MaxEnergyForRainbow && !IsFinished)
            {
                _energy = 0;
                FieldAssistant.Instance.ReplaceRandomChipToRainbow(RandomSlotForRainbowCondition);
            }
            UpdateEnergyBar();
        }

        /// <summary>The HUD's energy bar shows how far the energy is towards the next rainbow.</summary>
        private void UpdateEnergyBar()
        {
            var energyBar = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar();
            if (energyBar)
                energyBar.Value = (float)_energy / MaxEnergyForRainbow;
        }

        /// <summary>Adds the points; they fly from the board to the HUD's counter.</summary>
        public void AddTournamentPoints(int points, Vector3 from, FlyingElementAnimType animType)
        {
            TournamentPoints += points;
            var window = FindObjectOfType<UIMatch3Window>();
            if (window)
                window.PlayTournamentPointsAnim(points, from, animType);
        }

        /// <summary>A plain chip that may become a bomb: goal chips that no longer spawn are kept.</summary>
        public bool RandomSlotForBombCondition(Slot slot)
        {
            if (!FieldAssistant.Instance.CanReplaceChip(slot))
                return false;
            var chip = slot.GetChip();
            return chip.powerup == PowerupTypes.None && !_lockReplaceIds.Contains(chip.id);
        }

        public bool RandomSlotForRainbowCondition(Slot slot)
        {
            return RandomSlotForBombCondition(slot) && slot.GetChip() is Berry;
        }
    }
}
