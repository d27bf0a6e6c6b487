using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Runs a match-3 session: finds and resolves matches while the board settles, turns long
    /// lines and corners into bombs, swaps chips for the player, reshuffles a board with no move
    /// left, shows hints, and after each settled move lets the level logic play its turn, check
    /// the goals and the moves left.
    /// </summary>
    public class SessionAssistant : MonoSingleton<SessionAssistant>
    {
        private const float HintDelay = 5f;

        public static CollectLevelLogic logic;

        public int EventCount;
        public int changes;
        public int animate;
        public int matching;
        public int processing;
        public bool shuffling;
        public bool showHint = true;
        public bool isPlaying;

        private int _lastChanges = -1;
        private int _quietFrames;
        private int _handledMovement;
        private float _idleTime;
        private readonly List<Chip> _hintChips = new List<Chip>();

        /// <summary>A line, corner or square of same chips found around one slot (see Slot.MatchAnaliz).</summary>
        public class Solution
        {
            public int x;
            public int y;
            public int id;
            public int count;
            public int potencial;
            public bool h;
            public bool v;
            public int rH, lH, tV, bV;
            public int diagBL, diagBR, diagTL, diagTR;
            public List<Vector2Int> slots = new List<Vector2Int>();
        }

        public int MovesCount
        {
            get => logic ? logic.MovesCount : 0;
            set
            {
                if (logic)
                    logic.MovesCount = value;
            }
        }

        public void Animate(int inc)
        {
            animate += inc;
        }

        public void Matching(int inc)
        {
            matching += inc;
        }

        /// <summary>Chips may move by gravity.</summary>
        public bool CanIGravity()
        {
            return enabled && !shuffling;
        }

        /// <summary>Slots may hand their chips down to empty slots.</summary>
        public bool CanISolveGravity()
        {
            return enabled && !shuffling && matching == 0;
        }

        /// <summary>The board has settled: nothing falls, matches, animates or is being processed.</summary>
        public bool CanIWait()
        {
            return enabled && !shuffling && matching == 0 && animate == 0 && processing == 0 && _quietFrames > 1 &&
                   !FieldAssistant.Instance.allChips.Exists(c => c && c.move);
        }

        /// <summary>The board has settled and holds no match left to resolve.</summary>
        public bool CanIFinish()
        {
            return CanIWait() && FindSolutions().Count == 0;
        }

        public void FullReset()
        {
            StopAllCoroutines();
            EventCount = 0;
            changes = 0;
            animate = 0;
            matching = 0;
            processing = 0;
            shuffling = false;
            isPlaying = false;
            showHint = true;
            _lastChanges = -1;
            _quietFrames = 0;
            _handledMovement = 0;
            _idleTime = 0;
            _hintChips.Clear();
            enabled = false;
        }

        /// <summary>Starts play on a generated field with the level's goals and moves.</summary>
        public void StartSession(int levelNum, Match3Level.FieldData fd, int moves)
        {
            if (!logic)
                logic = gameObject.AddComponent<CollectLevelLogic>();
            logic.Initialize(levelNum, fd);
            logic.MovesCount = moves;
            _handledMovement = logic.MovementId;
            isPlaying = true;
            ControlAssistant.Instance.UnlockInput();
        }

        public void PauseSession()
        {
            isPlaying = false;
            ControlAssistant.Instance.LockInput();
        }

        /// <summary>Stops play: the level is won or the player has run out of moves.</summary>
        public void FinishLevel()
        {
            isPlaying = false;
            StopHintsAnim();
            ControlAssistant.Instance.LockInput();
            if (logic)
                logic.IsFinished = true;
        }

        /// <summary>Leaves the level: the board is removed and the session stops.</summary>
        public void EndSession()
        {
            FinishLevel();
            FieldAssistant.Instance.RemoveField();
            if (logic)
            {
                Destroy(logic);
                logic = null;
            }

            enabled = false;
        }

        public void StopHintsAnim()
        {
            _idleTime = 0;
            foreach (var chip in _hintChips)
            {
                if (chip)
                    chip.DoHighlight(false);
            }

            _hintChips.Clear();
        }

        private void Update()
        {
            if (changes != _lastChanges)
            {
                _lastChanges = changes;
                _quietFrames = 0;
            }
            else
            {
                _quietFrames++;
            }

            if (shuffling || !logic)
                return;

            if (matching == 0)
            {
                foreach (var solution in FindSolutions())
                    MatchSolution(solution);
            }

            foreach (var collector in FieldAssistant.Instance.GetSubstrates<Collector>())
                collector.TryCollectTarget();

            if (!isPlaying || !CanIWait())
                return;

            if (_handledMovement != logic.MovementId)
            {
                _handledMovement = logic.MovementId;
                StopHintsAnim();
                logic.OnTurnEnd();
                return;
            }

            if (FindMove() == null)
            {
                StartCoroutine(Shuffle());
                return;
            }

            _idleTime += Time.deltaTime;
            if (showHint && _hintChips.Count == 0 && _idleTime > HintDelay)
                ShowHint();
        }

        private List<Solution> FindSolutions()
        {
            var result = new List<Solution>();
            foreach (var slot in FieldAssistant.Instance.allSlots)
            {
                var solution = slot.MatchAnaliz();
                if (solution != null)
                    result.Add(solution);
            }

            result.Sort((a, b) => b.potencial.CompareTo(a.potencial));
            return result;
        }

        /// <summary>
        /// Matches every chip of the solution (their neighbours feel the match too) and leaves a
        /// bomb in the centre slot: a rainbow for five in a row, a rocket for a square, a radius-1
        /// bomb for a corner and a line bomb for four in a row.
        /// </summary>
        public void MatchSolution(Solution solution)
        {
            var fa = FieldAssistant.Instance;
            var center = fa.GetSlot(solution.x, solution.y);
            if (!center || !center.GetChip() || center.GetChip().destroing)
                return;

            var slots = new List<Slot> { center };
            foreach (var pos in solution.slots)
            {
                var slot = fa.GetSlot(pos.x, pos.y);
                if (slot && slot.GetChip() && !slot.GetChip().destroing && slot.GetChip().id == solution.id)
                    slots.Add(slot);
            }

            if (slots.Count < 3)
                return;

            var square = solution.diagBL + solution.diagBR + solution.diagTL + solution.diagTR > 0;
            string bomb = null;
            if ((solution.h && solution.rH + solution.lH >= 4) || (solution.v && solution.tV + solution.bV >= 4))
                bomb = "Rainbow";
            else if (solution.h && solution.v)
                bomb = "Bomb_R1";
            else if (square && !solution.h && !solution.v)
                bomb = "Bomb_Rocket";
            else if (solution.count >= 4)
                bomb = "Bomb_R0";

            EventCount++;
            logic?.AnalyticsCollector?.OnTilesCollected(slots.Count);
            foreach (var slot in slots)
                slot.ProcessMatch(true, true);

            // A chip still held by a layer (ice, lock ...) keeps its slot: no bomb then.
            if (bomb == null || center.GetChip())
                return;

            if (bomb == "Rainbow")
                fa.GetNewChip<Rainbow>(bomb, center);
            else if (bomb == "Bomb_Rocket")
                fa.GetNewChip<BombRocket>(bomb, center);
            else
                fa.GetNewChip<Bomb>(bomb, center);
        }

        /// <summary>
        /// The player's swap. It is kept when it makes a match or mixes two bombs (or when forced
        /// by the swap booster), and then takes a move; otherwise the chips go back.
        /// </summary>
        public void SwapChips(Chip chip, Side side, bool force, Action onSuccess, Action onFail)
        {
            var fa = FieldAssistant.Instance;
            var slotA = chip.parentSlot;
            var slotB = slotA ? slotA[side] : null;
            if (!isPlaying || !slotB || slotA.GetWall(side) ||
                !fa.CanMakeSwap(slotA.x, slotA.y, slotB.x, slotB.y, true))
            {
                onFail?.Invoke();
                return;
            }

            var other = slotB.GetChip();
            StopHintsAnim();
            slotB.SetChip(chip);
            slotA.SetChip(other);

            var mixed = !force && (chip.powerup != PowerupTypes.None || other.powerup != PowerupTypes.None) &&
                        BoostManager.Instance.MixPowerups(chip, other);
            var matched = mixed || slotA.MatchAnaliz() != null || slotB.MatchAnaliz() != null;
            if (!matched && !force)
            {
                slotA.SetChip(chip);
                slotB.SetChip(other);
                onFail?.Invoke();
                return;
            }

            if (!force)
            {
                MovesCount--;
                logic.OnMoveMade();
            }

            logic.MovementIDChanged();
            onSuccess?.Invoke();
        }

        /// <summary>A swap that would make a match, or null when the board has none.</summary>
        public Slot[] FindMove()
        {
            var fa = FieldAssistant.Instance;
            foreach (var chip in fa.allChips)
            {
                if (chip && chip.parentSlot && chip.powerup != PowerupTypes.None && chip.SwapUnlocked())
                    return new[] { chip.parentSlot, chip.parentSlot };
            }

            foreach (var a in fa.allSlots)
            {
                foreach (var side in new[] { Side.Right, Side.Top })
                {
                    var b = a[side];
                    if (!b || a.GetWall(side) || !fa.CanMakeSwap(a.x, a.y, b.x, b.y) ||
                        !a.GetChip().SwapUnlocked() || !b.GetChip().SwapUnlocked())
                        continue;

                    var chipA = a.GetChip();
                    var chipB = b.GetChip();
                    a.SetChipLink(chipB);
                    b.SetChipLink(chipA);
                    var found = a.MatchAnaliz() != null || b.MatchAnaliz() != null;
                    a.SetChipLink(chipA);
                    b.SetChipLink(chipB);
                    if (found)
                        return new[] { a, b };
                }
            }

            return null;
        }

        private void ShowHint()
        {
            var move = FindMove();
            if (move == null)
                return;

            foreach (var slot in move)
            {
                var chip = slot.GetChip();
                if (chip && !_hintChips.Contains(chip))
                {
                    _hintChips.Add(chip);
                    chip.DoHighlight(true);
                }
            }
        }

        /// <summary>Mixes the plain chips over their slots until the board has a move and no ready match.</summary>
        private IEnumerator Shuffle()
        {
            var fa = FieldAssistant.Instance;
            shuffling = true;
            var slots = fa.allSlots.FindAll(s => fa.CanReplaceChip(s) && s.GetChip() is Berry && s.GetChip().powerup == PowerupTypes.None);
            for (var attempt = 0; attempt < 100; attempt++)
            {
                var chips = slots.ConvertAll(s => s.GetChip());
                foreach (var slot in slots)
                {
                    var i = UnityEngine.Random.Range(0, chips.Count);
                    slot.SetChipLink(chips[i]);
                    chips.RemoveAt(i);
                }

                if (FindMove() != null && FindSolutions().Count == 0)
                    break;
            }

            foreach (var slot in slots)
            {
                var chip = slot.GetChip();
                slot.SetChipLink(null);
                chip.parentSlot = null;
                slot.SetChip(chip);
            }

            yield return new WaitForSeconds(0.3f);
            shuffling = false;
        }
    }
}
