/*
 * A stone ability layered on a field item, whose power is its level and selects its sprite. It
 * reacts to explosions at any level but to neighbouring matches only at power 1, calling
 * OnInteract in both cases. DestroyAbility detaches it from its root, raises the slot's
 * OnChipRemoved and destroys the object when the Destroy clip ends.
 */
using Match3Engine.Core.Ability;
using UnityEngine;
using UnityEngine.SceneManagement;
using Core.InputModule.GameHandlers;

namespace Match3Engine {
    public class Stone : Match3Engine.Core.Ability.Ability {
        public Slot parentSlot;
        [SerializeField]
        private Sprite[] sprites;
        private void Awake() {
            _animation = GetComponent<Animation>();
            // Unlike OnDestroy, this step requires a FieldAssistant instance to exist when the
            // stone is created.
            MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
        }
        private void OnDestroy() {
            if(MonoSingleton<FieldAssistant>.HasInstance) {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem(this);
            }
        }
        public void Initialize(int level) {
            power = level;
            OnPowerChanged(power);
        }
        public override void OnClick(IHandlerVisitor visitor) {
            visitor.OnClick(this);
        }
        public override bool OnExplode() {
            OnInteract();
            return true;
        }
        public override void OnFocused() {
        }
        public override bool OnMatch() {
            return true;
        }
        public override bool OnMatchNear(int nearId) {
            // Stones with power 2 or more ignore neighbouring matches, so only explosions reach
            // them.
            if(power == 1) {
                MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MatchClipName, 0f);
                OnInteract();
            }
            return false;
        }
        public override void OnMove(IHandlerVisitor visitor, Vector3 position, Side side) {
        }
        public override void OnPressDown(IHandlerVisitor visitor) {
        }
        public override void OnPressUp(IHandlerVisitor visitor) {
        }
        public override void OnSwap(IHandlerVisitor visitor, Side swapSide) {
        }
        public override void OnUnfocused() {
        }
        protected override void OnPowerChanged(int toValue) {
            // Power maps to sprite index power minus 1, so level 2 shows sprites[1]. Levels past
            // the end of the array leave the current sprite in place.
            if(toValue - 1 < this.sprites.Length) {
                artRoot.SetFirstRenderer(this.sprites[toValue - 1]);
            }
        }
        public override void DestroyAbility() {
            Animation anim = GetComponent<Animation>();
            anim.Play("Destroy");
            GetRoot().RemoveAbility<Stone>(this);
            if(parentSlot.OnChipRemoved != null) {
                parentSlot.OnChipRemoved.Invoke();
            }
            // Destruction is deferred by the clip length so the Destroy animation stays visible.
            Destroy(gameObject, anim.GetClip("Destroy").length);
        }
        public override bool OnDefaultClick(Slot selected) {
            MechanicSet stockMech = MonoSingleton<MechanicsManager>.Instance.GetMechanicSetByName(LevelLoadController.Match3Type, "Stone");
            if(stockMech) {
                stockMech.PlayEffect<EffectBase>("Tap", transform.position);
            }
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.ClickClipName, 0f);
            PlayAnimation("Locked", false, true);
            return false;
        }
    }
}
