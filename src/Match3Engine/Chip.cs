/*
 * A board piece that sits in a Slot and receives board events through the AbilityRoot hooks. Awake
 * adds it to FieldAssistant.allChips and hands it to every FeatureBeh on its object, and OnDestroy
 * takes it out again. A slot calls ParentChanged, which passes the slot's transform on to the
 * GravityFeature. OnStartGravity and OnFinishGravity mark the fall, and the move flag they set,
 * together with destroing and the lock flags, decides IsMatchable and SwapUnlocked. Match, explode
 * and clear all end in Crush, which counts the chip once, plays its sound and effect and destroys
 * it. The input hooks pass the chip back to the visitor.
 */
using System;
using Core.InputModule.GameHandlers;
using Match3Engine.Core.Ability;
using Match3Engine.Features;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A piece on the board. It sits in its parent slot, falls there by its GravityFeature, and
    /// when matched, exploded or cleared without a covering ability it is counted for the goals
    /// and removed.
    /// </summary>
    public class Chip : AbilityRoot, IElement, IInteractable, IAudioFX
    {
        /// <summary>
        /// Sent as the goal id when Crush collects the chip.
        /// </summary>
        public int id;
        public PowerupTypes powerup = PowerupTypes.None;
        public bool friable;
        public bool isSingle;
        /// <summary>
        /// Scaled to 1.1 by DoHighlight while the chip is highlighted, and back to 1 otherwise.
        /// </summary>
        public ArtRootComponent artRootComponent;
        [SerializeField] private TileAudioFXData _audioFXData;

        /// <summary>
        /// Source of X and Y; null while the chip is outside any slot.
        /// </summary>
        [HideInInspector] public Slot parentSlot;
        [HideInInspector] public bool matching;
        /// <summary>
        /// Set before any removal, so Crush returns false for a chip already on its way out and the
        /// chip is counted at most once.
        /// </summary>
        [HideInInspector] public bool destroing;
        /// <summary>
        /// True between OnStartGravity and OnFinishGravity; while it is set, the chip can be
        /// neither matched nor swapped.
        /// </summary>
        [HideInInspector] public bool move;
        [HideInInspector] public bool collapseToPowerup;
        [HideInInspector] public bool isExplodeAnotherBomb;
        [HideInInspector] public int collectId;

        protected Transform _tr;
        protected Animation _animation;
        private AbilityRoot _root;

        public TileAudioFXData AudioFXData => _audioFXData;

        /// <summary>
        /// Both coordinates are -1 for a chip without a slot, for example after ParentRemove.
        /// </summary>
        public override int X => parentSlot ? parentSlot.x : -1;
        public override int Y => parentSlot ? parentSlot.y : -1;

        protected virtual void Awake()
        {
            _tr = transform;
            _animation = GetComponent<Animation>();
            // Pairs with the removal in OnDestroy, so allChips holds exactly the live chips.
            FieldAssistant.Instance.allChips.Add(this);
            // Every FeatureBeh on the same GameObject gets this chip before play starts.
            foreach (var feature in GetComponents<FeatureBeh>())
                feature.Initialize(this);
        }

        protected virtual void OnDestroy()
        {
            // HasInstance is checked instead of Instance because Instance would create a new
            // FieldAssistant if the old one were already gone, for example during teardown.
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.allChips.Remove(this);
        }

        public void MakeAction<T>(Action<T> action) where T : FeatureBeh
        {
            // Does nothing when the chip has no component of type T.
            var feature = GetComponent<T>();
            if (feature)
                action(feature);
        }

        /// <summary>Called by the slot that takes or drops this chip; gravity then moves it there.</summary>
        public void ParentChanged(Slot slot)
        {
            parentSlot = slot;
            // A null slot gives the gravity feature a null parent transform.
            MakeAction<GravityFeature>(g => g.SetParent(slot ? slot.transform : null));
        }

        public void OnStartGravity()
        {
            move = true;
        }

        public void OnFinishGravity()
        {
            move = false;
            // The move sound plays each time a fall ends.
            AudioAssistant.Instance.Shot(AudioFXData.MoveClipName);
        }

        public virtual int GetPotencial()
        {
            return 1;
        }

        public bool IsMatchable()
        {
            return !destroing && !move && !LockMatch;
        }

        public bool SwapUnlocked()
        {
            return !LockSwap && !destroing && !move;
        }

        /// <summary>The player's swap of this chip with its neighbour on the given side.</summary>
        public void Swap(Side side)
        {
            // Needs a neighbouring slot on that side; the animation is started with null
            // callbacks.
            if (SwapUnlocked() && parentSlot && parentSlot[side])
                AnimationAssistant.Instance.SwapChipTo(this, side, null, null);
        }

        /// <summary>Leaves the slot without being destroyed.</summary>
        public void ParentRemove()
        {
            // The slot is emptied only if it still holds this chip, so a slot that has already
            // been given another chip keeps it.
            if (parentSlot && parentSlot.GetChip() == this)
                parentSlot.SetChip(null);
            parentSlot = null;
        }

        /// <summary>Removes the chip at once without counting it (it is replaced or swallowed).</summary>
        public void HideChip()
        {
            // Setting destroing first makes any later Crush on this chip return false, so a hidden
            // chip is never counted.
            destroing = true;
            ParentRemove();
            Destroy(gameObject);
        }

        protected virtual void DestroyChip()
        {
            DestroyChip(0f);
        }

        protected virtual void DestroyChip(float delay)
        {
            destroing = true;
            ParentRemove();
            // With a delay, the object stays in the scene that many seconds, but it has already
            // left its slot and can no longer match or swap.
            Destroy(gameObject, delay);
        }

        /// <summary>Counts the chip for the goals and removes it.</summary>
        protected bool Crush()
        {
            // A repeated match, explosion or clear of the same chip returns false here and counts
            // nothing.
            if (destroing)
                return false;

            matching = true;
            destroing = true;
            // The goal item gets the chip's transform and its current position before the object
            // is destroyed.
            SessionAssistant.logic.Collect(new CollectItemData { id = id, item = _tr, bornPos = _tr.position });
            AudioAssistant.Instance.Shot(AudioFXData.CrushClipName);
            // The effect prefab is found as the GameObject name plus "_Crush";
            // ContentAssistant.GetItem names each instance after its prefab, which is what makes
            // this lookup work.
            ContentAssistant.Instance.PlayItemCrushEffect<EffectBase>(name, _tr.position);
            DestroyChip();
            return true;
        }

        /// <summary>Whether an item falling from above could come to rest in the slot.</summary>
        protected bool CheckBottomSlot(ref Slot slot)
        {
            // True only if the slot is unlocked, has no gravity lock, has no wall on its top side,
            // and is either empty or holds a chip that does not lock gravity.
            return !slot.locked && !slot.LockGravity && !slot.GetWall(Side.Top) &&
                   (!slot.GetChip() || !slot.GetChip().LockGravity);
        }

        /// <summary>
        /// By default the rocket targets the chip's own slot; subclasses may override this.
        /// </summary>
        public virtual Slot GetSlotForBRocket()
        {
            return parentSlot;
        }

        public Animation GetAnimation()
        {
            return _animation;
        }

        public void PlayAnimation(string clipName, bool queued = false)
        {
            if (!_animation)
                return;
            if (queued)
                _animation.PlayQueued(clipName);
            else
                _animation.Play(clipName);
        }

        public void StopAnimation()
        {
            if (_animation)
                _animation.Stop();
        }

        /// <summary>Ends the running clip at its last frame.</summary>
        public void ForceFinishAnimation()
        {
            // Does nothing when no clip is playing.
            if (!_animation || !_animation.isPlaying)
                return;
            foreach (AnimationState state in _animation)
            {
                // Each playing state is moved to its end; Sample then applies that pose before
                // Stop, so the chip is left showing the last frame instead of freezing mid-clip.
                if (_animation.IsPlaying(state.name))
                    state.normalizedTime = 1f;
            }

            _animation.Sample();
            _animation.Stop();
        }

        public void ClearAllAbilities()
        {
            // Destroyed entries in the list are skipped.
            foreach (var ability in GetAbilities())
            {
                if (ability)
                    ability.DestroyAbility();
            }
        }

        public override AbilityRoot GetRoot()
        {
            return _root;
        }

        public override void SetRoot(AbilityRoot root)
        {
            _root = root;
        }

        /// <summary>
        /// Matching, exploding and clearing all remove the chip the same way, through Crush.
        /// </summary>
        protected override bool DoMatch()
        {
            return Crush();
        }

        protected override bool DoExplode()
        {
            return Crush();
        }

        /// <summary>
        /// A match next to the chip never affects it.
        /// </summary>
        protected override bool DoMatchNear(int nearId)
        {
            return false;
        }

        protected override bool DoClear()
        {
            return Crush();
        }

        protected override void DoFocused() { }

        protected override void DoUnocused() { }

        /// <summary>
        /// The visitor gets the chip itself and decides what a press means for it; the other input
        /// hooks work the same way.
        /// </summary>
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
            visitor.OnSwap(this, swapSide);
        }

        protected override void DoMove(IHandlerVisitor visitor, Vector3 position, Side side) { }

        public override void DoHighlight(bool status)
        {
            if (artRootComponent)
                artRootComponent.transform.localScale = status ? Vector3.one * 1.1f : Vector3.one;
        }

        public virtual bool OnDefaultClick(Slot selected)
        {
            AudioAssistant.Instance.Shot(AudioFXData.ClickClipName);
            // Plays the click sound and the "Tap" clip, and always reports the click as handled.
            PlayAnimation("Tap");
            return true;
        }

        public virtual void OnHammerClick(HammerHandlerVisitor visitor)
        {
            // The visitor applies the hammer and then calls back, which explodes the chip through
            // OnExplode.
            visitor.ApplyHammer(this, () => OnExplode());
        }

        public virtual bool OnSwapBoosterSwap(Side swapSide)
        {
            // Always allows the swap booster.
            return true;
        }
    }
}
