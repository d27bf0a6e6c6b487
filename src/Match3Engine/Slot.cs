/*
 * Represents one cell of the match-3 grid. It holds a single Chip reference, mirrors that chip's
 * id into FieldAssistant.Instance.field.chips, and finds its neighbours through FieldAssistant.
 * Input, match, clear and explode events go to the chip when one is present, and otherwise to the
 * slot's own ability hooks. Grass and walls are handled through the serialized SubstrateRoot.
 * MatchAnaliz scans the rows and columns around the cell to build a SessionAssistant.Solution.
 * Each slot adds itself to FieldAssistant.allSlots on Awake and removes itself on destroy.
 */
using System;
using System.Collections.Generic;
using Core.InputModule.GameHandlers;
using DG.Tweening;
using Match3Engine.Core.Ability;
using UnityEngine;

namespace Match3Engine
{
    public class Slot : AbilityRoot, IGameInputHandler, IInteractable
    {
        public bool locked;
        public bool waitChip;
        public bool hasBirthPoint;
        public bool lockDoubleTap;

        /// <summary>
        /// Grid coordinates of this cell. They index field.chips, drive the neighbour lookups, and
        /// are exposed through the X and Y overrides.
        /// </summary>
        public int x;
        public int y;

        /// <summary>
        /// Selection glow. ShowSelection and HideSelection fade it and switch its GameObject on and
        /// off.
        /// </summary>
        [SerializeField]
        private SpriteRenderer _slotIllumination;
        /// <summary>
        /// Highlight overlay faded by DoHighlight, which DoExplode uses for its short flash.
        /// </summary>
        [SerializeField]
        private SpriteRenderer _highLightSp;
        /// <summary>
        /// Owner of this cell's walls and substrates. Every wall, grass and substrate query in this
        /// class is delegated to it.
        /// </summary>
        [SerializeField]
        private SubstrateRoot _substrateRoot;

        public Action OnChipRemoved;

        private Chip _chip;
        /// <summary>
        /// Frame number of the last ProcessMatch. It lets later calls in the same frame be skipped.
        /// </summary>
        private int _lastMatchFrame;
        private int _lastMatchNearFrame;

        /// <summary>
        /// The selection fade currently running. It is completed before a new fade starts, so two
        /// fades never drive the same alpha at once.
        /// </summary>
        private Tween _selectionTweener;

        /// <summary>
        /// Stored by SetRoot and returned unchanged by GetRoot.
        /// </summary>
        private AbilityRoot _root;

        public override int X{
            get {
                return x;
            }
        }

        public override int Y{
            get {
                return y;
            }
        }

        void Awake()
        {
            FieldAssistant.Instance.allSlots.Add(this);
        }

        void OnDestroy()
        {
            // The HasInstance check avoids touching FieldAssistant.Instance when no assistant
            // exists at destroy time.
            if(FieldAssistant.HasInstance)
                FieldAssistant.Instance.allSlots.Remove(this);

        }

        /// <summary>
        /// Neighbour on the given side, including diagonals such as Side.BottomLeft. The result can
        /// be null, so every caller here checks it before use.
        /// </summary>
        public Slot this[ Side side ] {
            get {
                return FieldAssistant.Instance.GetNearSlot(x, y, side);
            }
        }

        #region Chip

        public Chip GetChip()
        {
            return _chip;
        }

        public T GetChip<T>() where T : Chip
        {
            return _chip as T;
        }

        /// <summary>
        /// Full chip assignment. It writes the new id into field.chips, or -1 for null, and
        /// detaches the old chip with ParentChanged(null). It bumps the session change counter and
        /// reparents the new chip's transform. If the chip still had a parentSlot, that slot's
        /// reference and field cell are cleared before ParentChanged(this) tells the chip about its
        /// new home. This order keeps the id in exactly one field cell.
        /// </summary>
        public void SetChip(Chip c)
        {
            FieldAssistant.Instance.field.chips[x, y] = (!c) ? -1 : c.id;

            if (_chip)
            {
                _chip.ParentChanged(null);
            }

            _chip = c;

            SessionAssistant.Instance.changes++;

            if (_chip)
            {
                _chip.transform.SetParent(transform);

                if(_chip.parentSlot)
                {
                    _chip.parentSlot.SetChipEmpty();
                    FieldAssistant.Instance.field.chips[_chip.parentSlot.x, _chip.parentSlot.y] = -1;
                }

                _chip.ParentChanged(this);
            }
        }

        /// <summary>
        /// Sets the reference only. Unlike SetChip, it leaves field.chips, the chip's parent and
        /// the change counter alone.
        /// </summary>
        public void SetChipLink(Chip ch)
        {
            _chip = ch;
        }

        /// <summary>
        /// Clears the reference only. SetChip resets the matching field.chips cell itself right
        /// after calling this.
        /// </summary>
        internal void SetChipEmpty()
        {
            _chip = null;
        }

        #endregion __________________________________________________________________________________

        #region Match

        /// <summary>
        /// Runs at most once per frame unless ignoreFrame is true. Grass is always tried first,
        /// even on an empty slot.
        /// </summary>
        public void ProcessMatch(bool near = false, bool ignoreFrame = false)
        {
            if (!ignoreFrame && Time.frameCount == _lastMatchFrame)
            {
                return;
            }
            _lastMatchFrame = Time.frameCount;

            TryDestroyGrass();

            if (_chip != null)
            {
                // The id is read before OnMatch runs. Neighbours are notified only when near was
                // requested, the chip does not set LockMatchNear, and OnMatch returns true.
                int nearId = _chip.id;
                bool matchNear = near && !_chip.LockMatchNear;

                if (_chip.OnMatch() && matchNear)
                {
                    ProcessMatchNear(nearId);
                }
            }
        }

        /// <summary>
        /// Passes nearId to the four orthogonal neighbours through their inherited OnMatchNear.
        /// Missing neighbours are skipped, and diagonals are not included.
        /// </summary>
        public void ProcessMatchNear(int nearId)
        {
            Slot top = this[Side.Top];
            Slot bottom = this[Side.Bottom];
            Slot left = this[Side.Left];
            Slot right = this[Side.Right];

            if (top != null)
            {
                top.ProcessSlotMatchNear(nearId);
            }
            if (bottom != null)
            {
                bottom.ProcessSlotMatchNear(nearId);
            }
            if (left != null)
            {
                left.ProcessSlotMatchNear(nearId);
            }
            if (right != null)
            {
                right.ProcessSlotMatchNear(nearId);
            }
        }

        void ProcessSlotMatchNear(int nearId)
        {
            OnMatchNear(nearId);
        }

        public void AddWall(Wall wall)
        {
            _substrateRoot.AddWall(wall, true);
        }

        /// <summary>
        /// True when the SubstrateRoot holds a wall on side s.
        /// </summary>
        public bool GetWall(Side s)
        {
            return _substrateRoot.GetWall(s) != null;
        }

        #endregion __________________________________________________________________________________

        //! Substrate

        public T GetSubstrate<T>() where T : Substrate
        {
            return _substrateRoot.GetSubstrate<T>();
        }
        public void AddSubstrate<T>(T substrate) where T : Substrate
        {
            _substrateRoot.AddSubstrate<T>(substrate, true);
        }
        public void RemoveSubstrate<T>() where T : Substrate
        {
            _substrateRoot.RemoveSubstrate<T>();
        }

        //! Abilities

        public void TryDestroyGrass()
        {
            // Grass is protected while the slot has an ability, or the chip has one when a chip is
            // present (see GetFirstSlotAbility). It is also protected under a Bottle, ColorBottle
            // or CoffeeTray, or under an Umbrella above level 1.
            if (GetFirstSlotAbility(true) ||
                GetChip<Bottle>() ||
                GetChip<ColorBottle>() ||
                GetChip<CoffeeTray>()
            )
            {
                return;
            }

            if (GetChip<Umbrella>() && (GetChip<Umbrella>()).level > 1)
            {
                return;
            }

            if (_substrateRoot.GetSubstrate<Grass>())
            {
                _substrateRoot.GetSubstrate<Grass>().OnMatch();
            }
        }

        /// <summary>
        /// Shows the glow at once, with zero duration and zero delay.
        /// </summary>
        public void ShowSelection()
        {
            ShowSelection(0, 0);
        }

        /// <summary>
        /// Sets alpha to zero directly. It leaves the GameObject active and does not touch
        /// _selectionTweener.
        /// </summary>
        public void HideSelection()
        {
            _slotIllumination.color = new Color(1, 1, 1, 0);
        }

        public void ShowSelection(float duration, float delay)
        {
            if (_selectionTweener != null) {
                // Completing a pending hide tween runs its OnComplete, which deactivates the glow.
                // That is why SetActive(true) comes after this call.
                _selectionTweener.Complete ();
            }
            _slotIllumination.gameObject.SetActive (true);
            // A zero-length fade snaps alpha to 0, so the fade-in always starts from fully
            // transparent.
            _slotIllumination.DOFade(0, 0);
            _selectionTweener = _slotIllumination.DOFade(1.0f, duration).SetDelay(delay);
        }

        public void HideSelection(float duration, float delay)
        {
            if (_selectionTweener != null) {
                _selectionTweener.Complete ();
            }
            _slotIllumination.DOFade(1.0f, 0);
            // The object is deactivated only when this fade finishes. A later ShowSelection
            // completes it first and then reactivates the object.
            _selectionTweener = _slotIllumination.DOFade(0, duration).SetDelay(delay).OnComplete(()=>{
                _slotIllumination.gameObject.SetActive (false);
            });
        }

        #region Game_Input

        public override AbilityRoot GetRoot()
        {
            return _root;
        }

        public override void SetRoot(AbilityRoot root)
        {
            _root = root;
        }

        /// <summary>
        /// With checkChip set and a chip present, only the chip's first ability is returned and the
        /// slot's own ability is ignored. Otherwise the slot's ability is returned.
        /// </summary>
        public Ability GetFirstSlotAbility(bool checkChip = false)
        {
            if (checkChip && _chip != null )
            {
                return _chip.GetFirstAbility();
            }

            return GetFirstAbility();
        }

        public void HandleDown(IHandlerVisitor visitor)
        {
            // A press reaches the chip only when its swap is unlocked. Otherwise the slot handles
            // it itself, and DoPressDown reports the slot to the visitor. Hint animation stops on
            // every press-down.
            if (_chip != null && _chip.SwapUnlocked())
            {
                _chip.OnPressDown(visitor);
            }
            else
            {
                OnPressDown(visitor);
            }

            SessionAssistant.Instance.StopHintsAnim();
        }

        public void HandleUp(IHandlerVisitor visitor)
        {
            // Unlike HandleDown, press-up goes to any present chip, without a swap-lock check.
            if (_chip != null)
            {
                _chip.OnPressUp(visitor);
            }
            else
            {
                OnPressUp(visitor);
            }
        }

        public void HandleClick(IHandlerVisitor visitor)
        {
            if (_chip != null)
            {
                _chip.OnClick(visitor);
            }
            else
            {
                // On an empty slot, grass is clicked only when the slot has no ability. The slot's
                // own OnClick runs afterwards in either case.
                if (_substrateRoot.GetSubstrate<Grass>() && !GetFirstSlotAbility(true))
                {
                    _substrateRoot.GetSubstrate<Grass>().OnClick(visitor);
                }

                OnClick(visitor);
            }

            SessionAssistant.Instance.StopHintsAnim();
        }

        public void HandleSwap(IHandlerVisitor visitor, Side side)
        {
            if (_chip != null)
            {
                _chip.OnSwap(visitor, side);
            }
            else
            {
                OnSwap(visitor, side);
            }
        }

        public void HandleMove(IHandlerVisitor visitor, Vector3 position, Side side)
        {

        }

        protected override void DoFocused()
        {

        }

        protected override void DoUnocused()
        {

        }

        /// <summary>
        /// The slot itself never reacts to a match; ProcessMatch works on the chip and grass
        /// directly.
        /// </summary>
        protected override bool DoMatch()
        {
            return false;
        }

        protected override bool DoClear()
        {
            TryDestroyGrass();

            // If grass survives the first hit with level above 0, it is hit again, so one clear
            // can strike grass twice. The method always returns false.
            if (_substrateRoot.GetSubstrate<Grass>() && _substrateRoot.GetSubstrate<Grass>().level > 0)
            {
                TryDestroyGrass();
            }

            return false;
        }

        protected override bool DoExplode()
        {
            TryDestroyGrass();

            bool res;

            // An empty slot reports false; otherwise the chip's own explosion result is returned.
            if (_chip != null)
            {
                res = _chip.OnExplode();
            }
            else
            {
                res = false;
            }

            // Flashes the highlight on and fades it out after 0.5 seconds, whether or not a chip
            // was present.
            OnHighlight(true);

            InvokeHelper.Invoke(() =>
            {
                OnHighlight(false);
            }, 0.5f);

            return res;
        }

        protected override bool DoMatchNear(int nearId)
        {
            bool res;

            if (_chip != null)
            {
                // Only friable chips react to neighbouring matches. Others, and empty slots,
                // return false.
                if(_chip.friable)
                    res = _chip.OnMatchNear(nearId);
                else
                    res = false;
            }
            else
            {
                res = false;
            }

            return res;
        }

        protected override void DoPressDown(IHandlerVisitor visitor)
        {
            visitor.OnPressDown(this);
        }

        protected override void DoPressUp(IHandlerVisitor visitor)
        {
            visitor.OnPressUp(this);
        }

        protected override void DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
        }

        protected override void DoSwap(IHandlerVisitor visitor, Side swapSide)
        {

        }

        protected override void DoMove(IHandlerVisitor visitor, Vector3 position, Side side)
        {

        }

        #endregion __________________________________________________________________________________

        #region Sol

        /// <summary>
        /// Returns null unless this slot holds a matchable chip and is match-unlocked. The this ==
        /// null test catches a destroyed Unity object through UnityEngine.Object equality.
        /// </summary>
        public SessionAssistant.Solution MatchAnaliz()
        {
            if(_chip == null || !_chip.IsMatchable())
                return null;

            if(this == null || !this.MatchUnlocked())
                return null;

            int potencialV = 0;
            int potencialH = 0;

            int _x = x;
            int _y = y;

            int mW = FieldAssistant.Instance.field.width;
            int mH = FieldAssistant.Instance.field.height;

            Slot s;
            Chip ch;

            // Each of the four walks goes outward and stops at the first neighbour that is
            // missing, match-locked, empty, of a different id or not matchable. The counts rH, lH,
            // tV and bV and the list of slots exclude this cell.
            var eval = new SessionAssistant.Solution();
            //Right & Left
            _x = x + 1;
            for(; _x < mW; _x++)
            {
                s = FieldAssistant.Instance.GetSlot(_x, y);
                if(s == null || !s.MatchUnlocked())
                    break;

                ch = s.GetChip();

                if(ch == null || ch.id != _chip.id || !ch.IsMatchable())
                    break;

                potencialH += ch.GetPotencial();
                eval.slots.Add(new Vector2Int(s.x, s.y));
                eval.rH++;
            }

            _x = x - 1;
            for(; _x >= 0; _x--)
            {
                s = FieldAssistant.Instance.GetSlot(_x, y);
                if(s == null || !s.MatchUnlocked())
                    break;

                ch = s.GetChip();

                if(ch == null || ch.id != _chip.id || !ch.IsMatchable())
                    break;

                potencialH += ch.GetPotencial();
                eval.slots.Add(new Vector2Int(s.x, s.y));
                eval.lH++;
            }

            //top & Bottom
            _y = y + 1;
            for(; _y < mH; _y++)
            {
                s = FieldAssistant.Instance.GetSlot(x, _y);
                if(s == null || !s.MatchUnlocked())
                    break;

                ch = s.GetChip();

                if(ch == null || ch.id != _chip.id || !ch.IsMatchable())
                    break;

                potencialV += ch.GetPotencial();
                eval.slots.Add(new Vector2Int(s.x, s.y));
                eval.tV++;
            }

            _y = y - 1;
            for(; _y >= 0; _y--)
            {
                s = FieldAssistant.Instance.GetSlot(x, _y);
                if(s == null || !s.MatchUnlocked())
                    break;

                ch = s.GetChip();

                if(ch == null || ch.id != _chip.id || !ch.IsMatchable())
                    break;

                potencialV += ch.GetPotencial();
                eval.slots.Add(new Vector2Int(s.x, s.y));
                eval.bV++;
            }

            // A line needs at least two same-id chips besides this one. For example, rH=2 and lH=0
            // gives h true, a row of three.
            eval.h = eval.rH + eval.lH > 1;
            eval.v = eval.tV + eval.bV > 1;

            // Diagonals are only considered when two or three neighbours were collected, the
            // shapes that can form a 2x2 square.
            if(eval.slots.Count > 1 && eval.slots.Count < 4)
            {
                CheckDiagonals(eval);
            }

            // A slot count above 2 also accepts shapes without any line. For example, lH=1 and
            // bV=1 plus a matching bottom-left diagonal gives three slots with h and v false.
            if(eval.h || eval.v || eval.slots.Count > 2)
            {
                eval.x = x;
                eval.y = y;

                // Count covers this chip plus only the axes that formed a line. In the square
                // example, count stays 1, while rH=2 with tV=2 gives 5.
                eval.count = 1;
                eval.count += eval.v == false ? 0 : (eval.tV + eval.bV);
                eval.count += eval.h == false ? 0 : (eval.rH + eval.lH);
                eval.id = _chip.id;

                // Only axes forming a line contribute their run potential. Diagonal potential was
                // already added by CheckDiagonals, and the own chip's potential is added last.
                if (eval.v)
                {
                    eval.potencial += potencialV;
                }

                if (eval.h)
                {
                    eval.potencial += potencialH;
                }

                eval.potencial += _chip.GetPotencial();

                return eval;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a diagonal corner when the two arms beside it are both exactly 1 (a 2x2 square) or
        /// are 2 and 1. The corner slot must be match-unlocked and hold a matchable chip with the
        /// same id. Each accepted corner adds this slot's chip potential.
        /// </summary>
        void CheckDiagonals(SessionAssistant.Solution sol)
        {
            Slot s = this[Side.BottomLeft];
            Chip ch;

            if(s != null && s.MatchUnlocked())
            {
                // Bottom-left pairs with the left and bottom arms. For example, lH=1 and bV=1
                // qualifies, while lH=2 and bV=0 does not.
                if((sol.lH == sol.bV && sol.lH == 1) || (sol.lH == 2 && sol.bV == 1) || (sol.bV == 2 && sol.lH == 1))
                {
                    ch = s.GetChip();
                    if(ch != null && ch.id == _chip.id && ch.IsMatchable())
                    {
                        sol.slots.Add(new Vector2Int(s.x, s.y));
                        sol.diagBL++;
                        sol.potencial += _chip.GetPotencial();
                    }
                }
            }

            s = this[Side.BottomRight];
            if(s != null && s.MatchUnlocked())
            {
                if((sol.rH == sol.bV && sol.rH == 1) || (sol.rH == 2 && sol.bV == 1) || (sol.bV == 2 && sol.rH == 1))
                {
                    ch = s.GetChip();
                    if(ch != null && ch.id == _chip.id && ch.IsMatchable())
                    {
                        sol.slots.Add(new Vector2Int(s.x, s.y));
                        sol.diagBR++;
                        sol.potencial += _chip.GetPotencial();
                    }
                }
            }

            s = this[Side.TopLeft];
            if(s != null && s.MatchUnlocked())
            {
                if((sol.lH == sol.tV && sol.lH == 1) || (sol.lH == 2 && sol.tV == 1) || (sol.tV == 2 && sol.lH == 1))
                {
                    ch = s.GetChip();
                    if(ch != null && ch.id == _chip.id && ch.IsMatchable())
                    {
                        sol.slots.Add(new Vector2Int(s.x, s.y));
                        sol.diagTL++;
                        sol.potencial += _chip.GetPotencial();
                    }
                }
            }

            s = this[Side.TopRight];
            if(s != null && s.MatchUnlocked())
            {
                if((sol.rH == sol.tV && sol.rH == 1) || (sol.rH == 2 && sol.tV == 1) || (sol.tV == 2 && sol.rH == 1))
                {
                    ch = s.GetChip();
                    if(ch != null && ch.id == _chip.id && ch.IsMatchable())
                    {
                        sol.slots.Add(new Vector2Int(s.x, s.y));
                        sol.diagTR++;
                        sol.potencial += _chip.GetPotencial();
                    }
                }
            }
        }

        #endregion

        public override void DoHighlight(bool status)
        {
            if (!status)
            {
                // Fades out over 0.2 seconds after a 0.1 second delay. Turning on fades to 0.7
                // alpha in 0.05 seconds.
                _highLightSp.DOFade(0, 0.2f).SetDelay(0.1f);
            }
            else
            {
                _highLightSp.DOFade(0.7f, 0.05f);
            }
        }

        public Vector3 GetChipCenter()
        {
            // CraigsChest and PopcornBag chips supply their own centre. Every other case uses the
            // slot's position.
            if (GetChip<CraigsChest>())
            {
                return GetChip<CraigsChest>().GetChipCenter();
            }
            else if (GetChip<PopcornBag>())
            {
                return GetChip<PopcornBag>().GetChipCenter();
            }
            else
            {
                return transform.position;
            }
        }

        /// <summary>
        /// Fixed answers: the default click always reports false and the swap booster always
        /// reports true.
        /// </summary>
        public bool OnDefaultClick(Slot selected)
        {
            return false;
        }

        public void OnHammerClick(HammerHandlerVisitor visitor)
        {
        }

        public bool OnSwapBoosterSwap(Side swapSide)
        {
            return true;
        }
    }
}
