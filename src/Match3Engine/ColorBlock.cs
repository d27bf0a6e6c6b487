/*
 * A multi-level blocker chip that loses one level per hit and is removed at level zero. Initialize
 * sets colour and level and shows the first sprite of that colour's group, taken from a serialized
 * collection or a bundle asset. Explosions, same-colour neighbouring matches, clears and hammer
 * hits all go through TryCrush. TryCrush counts the level down and plays effects; at zero it
 * reports the collection and destroys the chip once the Destroy clip ends. The _birth stamp
 * checked against the session's EventCount allows at most one hit per event.
 */
using UnityEngine;
using Match3Engine.Core.Ability;
using Core.InputModule.GameHandlers;

namespace Match3Engine {
    public class ColorBlock : Chip {
        /// <summary>
        /// EventCount value at creation or at the last hit. TryCrush ignores calls while it still
        /// equals the current count.
        /// </summary>
        private int _birth;
        private int _color = -1;
        private int _level = 1;
        public SpriteRenderer[] spritesToSet;
        [SerializeField] private SpriteCollection _spriteCollcetion;
        [SerializeField] private string _spriteCollectionName;
        protected override void Awake() {
            base.Awake();
            if (MonoSingleton<FieldAssistant>.Instance) {
                MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
            }
        }
        protected override void DestroyChip(float delay) {
            if (MonoSingleton<FieldAssistant>.Instance) {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem(this);
            }
            base.DestroyChip(delay);
        }
        public void StopAnimation() {
            if (_animation == null)
                return;
            _animation.Stop();
        }
        public void PlayAnimation(string name) {
            if (_animation == null)
                return;
            _animation.Play(name);
        }
        public void Initialize(int level, int color) {
            _color = color;
            _level = level;
            // The serialized collection takes precedence. The bundle lookup by
            // _spriteCollectionName runs only when none is assigned.
            SpriteCollection collection = _spriteCollcetion != null ? _spriteCollcetion : MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<SpriteCollection>("uibundle", _spriteCollectionName, true);
            // Stamping the current event means a block created during an event cannot be hit in
            // that same event.
            _birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
            Sprite[] sprites = collection.GetSpriteGroup(_color).sprites;
            if(_color >= 0 && sprites != null) {
                Renderer[] renderers = artRootComponent.GetRenders();
                if (renderers.Length > 0)
                    renderers[0].GetComponent<SpriteRenderer>().sprite = sprites[0];
            }
            // At level 1 the overlay at index 1 of spritesToSet is hidden, the same step TryCrush
            // takes when a level-2 block drops to 1.
            if (_level == 1) {
                spritesToSet[_level].gameObject.SetActive(false);
            }
        }
        public void TryCrush(bool force = false) {
            if(_birth == MonoSingleton<SessionAssistant>.Instance.EventCount) {
                return;
            }
            _birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
            Animation colorBlockAnimation = GetComponent<Animation>();
            MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("ColorBlock", _tr.position);
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.CrushClipName, 0f);
            // Example: a level-2 block hit once drops to 1, hides overlay 1 and plays Damage. A
            // second hit in a later event drops it to 0, plays Destroy and collects it.
            _level--;
            if (_level == 1) {
                spritesToSet[_level].gameObject.SetActive(false);
            }

            if (_level > 0) {
                colorBlockAnimation.Play("Damage");
            }
            if(_level == 0) {
                colorBlockAnimation.Play("Destroy");
                SessionAssistant.logic.Collect(new CollectItemData() {
                    id = 17, mechSettingsName = "ColorBlock", bornPos = _tr.position, item = _tr
                });
                // Destruction is delayed by the Destroy clip length so the animation plays out
                // first.
                float delay = colorBlockAnimation.GetClip("Destroy").length;
                DestroyChip(delay);
            }
        }
        protected override bool DoMatch() {
            return true;
        }
        protected override bool DoExplode() {
            TryCrush();
            return true;
        }
        protected override bool DoMatchNear(int nearId) {
            // Only a neighbouring match of the block's own colour damages it. Other colours return
            // false with no effect.
            if(nearId != _color) {
                return false;
            }
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MatchClipName, 0f);
            TryCrush();
            return true;
        }
        protected override bool DoClear() {
            // Forcing the level to 1 makes the following TryCrush final, unless the block was
            // already hit in this event; then it returns early and the block stays at level 1.
            _level = 1;
            TryCrush();
            return true;
        }
        public int GetLevel {
            get {
                return _level;
            }
        }
        protected override void DoClick(IHandlerVisitor visitor) {
            visitor.OnClick(this);
        }
        public override void OnHammerClick(HammerHandlerVisitor visitor) {
            visitor.ApplyHammer(this, () => {
                TryCrush();
                return true;
            });
        }
        public override bool OnDefaultClick(Slot selected) {
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.ClickClipName, 0f);
            StopAnimation();
            PlayAnimation("Locked");
            return false;
        }
    }
}
