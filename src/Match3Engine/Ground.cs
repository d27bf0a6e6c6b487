/*
 * A lockable ground tile chip that loses one lockPower point per hit and is removed when the count
 * reaches zero. Initialize stores the power and sets the lock overlay. Explosions, neighbouring
 * matches and hammer hits call TryCrush, while a clear collects and removes the tile outright.
 * Borders are recomputed whenever the session's changes counter moves, by checking each direction
 * in Utils.DirMap. The tile registers itself in the FieldAssistant cache and uses an EventCount
 * stamp so it takes at most one hit per event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.InputModule.GameHandlers;

namespace Match3Engine {
    public class Ground : Chip {
        public Sprite[] locksSprites;
        public Sprite[] jewelsSprites;
        public int lockPower;
        [SerializeField]
        private BorderedTile _tile;
        [SerializeField]
        private SpriteRenderer _sr;
        [SerializeField]
        private SpriteRenderer _topSr;
        private int _birth;
        /// <summary>
        /// Last seen value of SessionAssistant.changes. Update compares against it so borders are
        /// recomputed only after the field changes.
        /// </summary>
        private int _prevChangesId;
        protected override void Awake() {
            base.Awake();
            if(MonoSingleton<FieldAssistant>.HasInstance) {
                MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
            }
        }
        protected override void DestroyChip() {
            matching = false;
            if(MonoSingleton<FieldAssistant>.HasInstance) {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem(this);
            }
            base.DestroyChip();
        }
        private void Update() {
            if(_prevChangesId != MonoSingleton<SessionAssistant>.Instance.changes) {
                _prevChangesId = MonoSingleton<SessionAssistant>.Instance.changes;
                UpdateBorders();
            }
        }
        public void Initialize(int power) {
            _birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
            // Negative power is clamped to 0, and TryCrush then returns false from the start. Only
            // DoClear can remove such a tile.
            lockPower = Mathf.Max(0, power);
            SetLockPower(power);
            UpdateBorders();
        }
        public void SetLockPower(int power) {
            // The overlay reads the lockPower field. For lockPower 3 it shows locksSprites[2]; at
            // 1 or below the overlay is hidden.
            if(lockPower > 1) {
                _topSr.sprite = locksSprites[lockPower - 1];
                _topSr.gameObject.SetActive(true);
            }
            else {
                _topSr.gameObject.SetActive(false);
            }
        }
        public bool TryCrush() {
            // Returns true only when a point was spent; a second call in the same event, or a call
            // on a tile already at 0, changes nothing. Example: at power 2 a hit leaves 1 and
            // plays a crush effect. A hit in a later event leaves 0 and triggers collection and
            // removal.
            if(_birth != MonoSingleton<SessionAssistant>.Instance.EventCount && lockPower > 0) {
                _birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
                lockPower--;
                if(lockPower <= 0) {
                    matching = true;
                    SessionAssistant.logic.Collect(new CollectItemData() {
                        id = 12, mechSettingsName = "Ground", item = _tr, bornPos = _tr.position
                    });
                    StartCoroutine(DestroyChipNowRoutine());
                }
                else {
                    SetLockPower(lockPower);
                    MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("Ground", _tr.position);
                }
                return true;
            }
            return false;
        }
        private IEnumerator DestroyChipNowRoutine() {
            MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("Ground", _tr.position);
            Animation anim = GetComponent<Animation>();
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MatchClipName, 0f);
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.CrushClipName, 0f);
            matching = false;
            // Destruction waits until the Animation component stops playing, so the current
            // animation can finish.
            WaitWhile wait_anim = new WaitWhile(() => anim.isPlaying);
            yield return wait_anim;
            DestroyChip();
        }
        private void UpdateBorders() {
            if(!parentSlot) {
                return;
            }
            foreach(KeyValuePair<int, int[]> kvp in Utils.DirMap) {
                int[] delta = kvp.Value;
                Slot newSlot = MonoSingleton<FieldAssistant>.Instance.GetSlot(parentSlot.x + delta[0], parentSlot.y + delta[1]);
                // A side is marked as an edge when the neighbour slot is missing, or when it holds
                // neither a Ground chip nor a chip with a Soil ability. Ground next to ground or
                // soil is therefore not marked.
                _tile.Env[kvp.Key] = !newSlot || (!newSlot.GetChip<Ground>() && (!newSlot.GetChip() || !newSlot.GetChip().GetAbility<Soil>()));
            }
            _tile.UpdateState(false);
        }
        protected override bool DoMatch() {
            return false;
        }
        protected override bool DoExplode() {
            TryCrush();
            return true;
        }
        protected override bool DoMatchNear(int nearId) {
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MatchClipName, 0f);
            TryCrush();
            // The tile is damaged, but the call still reports false, unlike DoExplode.
            return false;
        }
        protected override bool DoClear() {
            SessionAssistant.logic.Collect(new CollectItemData() {
                id = 12, mechSettingsName = "Ground", item = _tr, bornPos = _tr.position
            });
            StartCoroutine(DestroyChipNowRoutine());
            return true;
        }
        protected override void DoClick(IHandlerVisitor visitor) {
            visitor.OnClick(this);
        }
        public override void OnHammerClick(HammerHandlerVisitor visitor) {
            // TryCrush already returns bool, so it serves directly as the hammer callback.
            visitor.ApplyHammer(this, TryCrush);
        }
        public override bool OnDefaultClick(Slot selected) {
            MechanicSet groundMech = MonoSingleton<MechanicsManager>.Instance.GetMechanicSetByName(LevelLoadController.Match3Type, "Ground");
            if(groundMech) {
                groundMech.PlayEffect<EffectBase>("Tap", transform.position);
            }
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.ClickClipName, 0f);
            PlayAnimation("Locked", false);
            return false;
        }
    }
}
