/*
 * Each layer is tied to an AbilityRoot through SetRoot, and its position and slot are read through
 * that root. The root's events arrive through the virtual handlers. Matches, explosions and hammer
 * hits funnel into OnInteract, which spends power and at zero calls DestroyAbility. DestroyAbility
 * detaches the layer, signals the slot and destroys its GameObject. Input handlers pass the layer
 * to the given visitor.
 */
using Core.InputModule.GameHandlers;
using UnityEngine;

namespace Match3Engine.Core.Ability
{
    /// <summary>
    /// A layer stacked on a slot or chip (ice, lock, soil, stone, water, yogurt ...). It takes the
    /// events of its root while it is on top; each interaction takes one power and the layer goes
    /// when its power reaches zero.
    /// </summary>
    public abstract class Ability : MonoBehaviour, IAbility, IInteractable, IAudioFX
    {
        /// <summary>
        /// Every lock flag defaults to true except _lockMatchNear; the setters below let subclasses
        /// or code change them at runtime.
        /// </summary>
        [SerializeField] private bool _lockSwap = true;
        [SerializeField] private bool _lockGravity = true;
        [SerializeField] private bool _lockMatch = true;
        [SerializeField] private bool _lockReplace = true;
        [SerializeField] private bool _lockMatchNear;
        [SerializeField] private TileAudioFXData _audioFXData;
        [SerializeField] private int _priority;

        /// <summary>
        /// With the default of 1, the first interaction removes the layer.
        /// </summary>
        public int power = 1;
        public ArtRootComponent artRoot;

        /// <summary>
        /// Filled lazily by PlayAnimation on first use.
        /// </summary>
        protected Animation _animation;

        private AbilityRoot _root;

        public TileAudioFXData AudioFXData => _audioFXData;

        /// <summary>A layer of priority 1 or more shields its chip from a rainbow.</summary>
        public int Priority => _priority;

        public bool LockGravity { get => _lockGravity; set => _lockGravity = value; }
        public bool LockMatch { get => _lockMatch; set => _lockMatch = value; }
        public bool LockMatchNear { get => _lockMatchNear; set => _lockMatchNear = value; }
        public bool LockReplace { get => _lockReplace; set => _lockReplace = value; }
        public bool LockSwap { get => _lockSwap; set => _lockSwap = value; }

        /// <summary>
        /// Both coordinates are -1 while no root is set.
        /// </summary>
        public int X => _root ? _root.X : -1;
        public int Y => _root ? _root.Y : -1;

        public AbilityRoot GetRoot()
        {
            return _root;
        }

        public void SetRoot(AbilityRoot root)
        {
            _root = root;
        }

        /// <summary>The slot under this layer, whether it sits on the slot or on its chip.</summary>
        public Slot GetSlot()
        {
            // A chip root gives its parentSlot, which can be null, a slot root gives itself, and
            // no root gives null.
            return _root is Chip chip ? chip.parentSlot : _root as Slot;
        }

        public virtual void OnFocused() { }

        public virtual void OnUnfocused() { }

        /// <summary>
        /// The base spends one power on both matches and explosions, but reports false for a match
        /// and true for an explosion.
        /// </summary>
        public virtual bool OnMatch()
        {
            OnInteract();
            return false;
        }

        public virtual bool OnExplode()
        {
            OnInteract();
            return true;
        }

        public virtual bool OnMatchNear(int nearId)
        {
            return false;
        }

        public virtual bool OnClear()
        {
            DestroyAbility();
            return true;
        }

        public virtual void OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
        }

        public virtual void OnPressDown(IHandlerVisitor visitor) { }

        public virtual void OnPressUp(IHandlerVisitor visitor) { }

        public virtual void OnSwap(IHandlerVisitor visitor, Side swapSide) { }

        public virtual void OnMove(IHandlerVisitor visitor, Vector3 position, Side side) { }

        public virtual void OnHighlight(bool status) { }

        public virtual bool OnDefaultClick(Slot selected)
        {
            // A tap on a locked layer plays its click sound and restarts the Locked clip, then
            // reports false.
            AudioAssistant.Instance.Shot(AudioFXData.ClickClipName);
            PlayAnimation("Locked", false, true);
            return false;
        }

        public virtual void OnHammerClick(HammerHandlerVisitor visitor)
        {
            // The hammer goes through the visitor, whose callback runs OnExplode and so spends one
            // power.
            visitor.ApplyHammer(this, () => OnExplode());
        }

        public virtual bool OnSwapBoosterSwap(Side swapSide)
        {
            return false;
        }

        /// <summary>Takes one power; at zero the layer is removed, otherwise its look follows the power.</summary>
        protected void OnInteract()
        {
            power--;
            AudioAssistant.Instance.Shot(AudioFXData.CrushClipName);
            // Using <= means a power set to 0 or less still removes the layer on its next hit;
            // power 3 gives OnPowerChanged(2), then OnPowerChanged(1), then removal.
            if (power <= 0)
                DestroyAbility();
            else
                OnPowerChanged(power);
        }

        protected virtual void OnPowerChanged(int toValue) { }

        public virtual void DestroyAbility()
        {
            // The slot is read first, while the root still holds this layer, because GetSlot is
            // found through the root.
            var slot = GetSlot();
            if (_root)
                _root.RemoveAbility(this);
            // Both the slot and its handler may be null.
            slot?.OnChipRemoved?.Invoke();
            Destroy(gameObject);
        }

        public void PlayAnimation(string clipName, bool queued = false, bool restart = false)
        {
            if (!_animation)
                _animation = GetComponent<Animation>();
            if (!_animation)
                return;
            // Stopping first lets a clip that is already playing start again from its beginning.
            if (restart)
                _animation.Stop();
            if (queued)
                _animation.PlayQueued(clipName);
            else
                _animation.Play(clipName);
        }
    }
}
