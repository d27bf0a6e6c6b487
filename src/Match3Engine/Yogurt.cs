/*
 * A yogurt layer on a chip that is removed by a single interaction and draws joined borders with
 * adjacent yogurt. The static honeyChanges counter is shared by every Yogurt, and both Initialize
 * and DestroyAbility increment it. Each instance's Update recomputes its borders on the next frame
 * after any yogurt appears or disappears. Matches, explosions and neighbouring matches all call
 * OnInteract, and destruction plays a crush effect and reports the collection before the base
 * teardown.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Core.Ability;
using Core.InputModule.GameHandlers;

namespace Match3Engine {
    public sealed class Yogurt : Match3Engine.Core.Ability.Ability {
        /// <summary>
        /// Change counter shared by all instances, compared in Update with each instance's
        /// _prevChangesId.
        /// </summary>
        private static int honeyChanges;
        public SpriteRenderer Sr;
        public Sprite[] sprites;
        private BorderedTile _tile;
        private int _prevChangesId;
        private void Awake() {
            _tile = GetComponent<BorderedTile>();
            if(!Sr) {
                Sr = GetComponentInChildren<SpriteRenderer>();
            }
            MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
        }
        private void OnDestroy() {
            if(MonoSingleton<FieldAssistant>.HasInstance) {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem(this);
            }
        }
        private void Update() {
            if(_prevChangesId != honeyChanges) {
                _prevChangesId = honeyChanges;
                UpdateBorders();
            }
        }
        public void Initialize() {
            if(sprites.Length > 0) {
                Sr.sprite = sprites[Random.Range(0, sprites.Length)];
            }
            // Storing the incremented value here skips a redundant border update in this
            // instance's next Update, while every other yogurt sees the change and refreshes.
            _prevChangesId = ++honeyChanges;
            UpdateBorders();
        }
        private void UpdateBorders() {
            foreach(KeyValuePair<int, int[]> kvp in Utils.DirMap) {
                int[] delta = kvp.Value;
                Slot newSlot = MonoSingleton<FieldAssistant>.Instance.GetSlot(X + delta[0], Y + delta[1]);
                // A side is a border when the neighbour slot is missing or empty, or when its chip
                // has no Yogurt ability.
                _tile.Env[kvp.Key] = null == newSlot || null == newSlot.GetChip() || !(bool)newSlot.GetChip().GetAbility<Yogurt>();
            }
            _tile.UpdateState(false);
        }
        public override void OnFocused() {
        }
        public override void OnUnfocused() {
        }
        public override bool OnMatch() {
            OnInteract();
            // A match still triggers OnInteract but reports false, whereas explosions and
            // neighbouring matches report true.
            return false;
        }
        public override bool OnExplode() {
            OnInteract();
            return true;
        }
        public override bool OnMatchNear(int nearId) {
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MatchClipName, 0f);
            OnInteract();
            return true;
        }
        public override void OnPressDown(IHandlerVisitor visitor) {
        }
        public override void OnPressUp(IHandlerVisitor visitor) {
        }
        public override void OnClick(IHandlerVisitor visitor) {
            visitor.OnClick(this);
        }
        public override void OnSwap(IHandlerVisitor visitor, Side swapSide) {
        }
        public override void OnMove(IHandlerVisitor visitor, Vector3 position, Side side) {
        }
        public override void DestroyAbility() {
            MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("Yogurt", transform.position);
            SessionAssistant.logic.Collect(new CollectItemData() {
                id = 16, mechSettingsName = "Yogurt", item = this.transform, bornPos = this.transform.position
            });
            // Incremented before teardown so neighbouring yogurt recomputes its borders on its
            // next Update.
            honeyChanges++;
            base.DestroyAbility();
        }
        protected override void OnPowerChanged(int toValue) {
        }
        public override bool OnDefaultClick(Slot selected) {
            MechanicSet yogurtMech = MonoSingleton<MechanicsManager>.Instance.GetMechanicSetByName(LevelLoadController.Match3Type, "Yogurt");
            if(yogurtMech) {
                yogurtMech.PlayEffect<EffectBase>("Tap", transform.position);
            }
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.ClickClipName, 0f);
            PlayAnimation("Locked", false, true);
            return false;
        }
    }
}
