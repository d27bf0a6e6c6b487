/*
 * Makes a collectable chip that fades in, caches itself in FieldAssistant and, when collected,
 * reports its id to the session logic. It destroys itself only if the logic accepts the collect.
 * Destruction plays a sound, removes the cache entry and tells the session logic that movement
 * changed. The chip never matches or explodes by itself. Clearing goes through Collect, and both
 * are refused while GetFirstAbility returns an ability on the chip.
 */
using Core.InputModule.GameHandlers;
using UnityEngine;

namespace Match3Engine
{
    public class Juice : Chip, Match3Engine.ICollectableItem
    {
        protected override void Awake()
        {
            base.Awake();

            PlayAnimation("FadeIn");
            // collectId is copied from id at spawn and is the id Collect reports.
            collectId = id;
	        // The cache is touched only when the FieldAssistant singleton exists; DestroyChip
	        // removes the entry under the same check.
	        if ( MonoSingleton<FieldAssistant>.HasInstance )
	        {
		        MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
            }
        }

        public void Collect()
        {
            // Collection is refused while the chip is being destroyed, carries an ability, is
            // moving, or has not yet reached its slot's exact position.
            if (destroing || this.GetFirstAbility() || move || parentSlot.transform.position != transform.position)
                return;
            matching = true;
            destroing = true;
            
            // matching and destroing are raised before the call. If the logic returns false, only
            // matching is reset; destroing stays true, so later Collect calls return early.
            if (SessionAssistant.logic.Collect(new CollectItemData()
            {
                id = collectId,
                mechSettingsName = "Juice",
                item = _tr,
                bornPos = _tr.position
            }))
            {
                DestroyChip();
            }
            else
            {
                matching = false;
            }
        }

        protected override void DestroyChip()
        {
            // Cleanup (sound, cache removal, movement notification) runs before the base
            // destruction.
            matching = false;
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.MoveClipName, 0f);

            if (MonoSingleton<FieldAssistant>.HasInstance)
            {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem( this );
            }

            if ( MonoSingleton<SessionAssistant>.HasInstance )
            {
                SessionAssistant.logic.MovementIDChanged();
            }
            
            base.DestroyChip();
        }

        protected override bool DoMatch()
        {
            return false;
        }

        protected override bool DoExplode()
        {
            return false;
        }

        protected override bool DoClear()
        {
            // With an ability on the chip, the clear reports false and nothing is collected.
            if (GetFirstAbility())
                return false;
            Collect();
            return true;
        }

        protected override void DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
        }

        protected override void DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            // A swap is forwarded only once the chip has settled on its slot's position.
            if (parentSlot.transform.position == _tr.position)
            {
                visitor.OnSwap(this, swapSide);
            }
        }

        public override Slot GetSlotForBRocket()
        {
            // Same landing search as CraigsChestItem: this slot if it has a slot ability, then
            // below or through a portal, then the two lower diagonals in random order, else null.
            if (parentSlot.GetFirstSlotAbility(true)) return parentSlot;

            Slot s = parentSlot[Side.Bottom];
            if (!s && parentSlot.GetSubstrate<global::Core.Field.Substrates.Portal>())
                s = parentSlot.GetSubstrate<global::Core.Field.Substrates.Portal>().Connected.slot;
            if (s && CheckBottomSlot(ref s)) return s;
            int r = Random.Range(0, 2);
            s = r > 0 ? parentSlot[Side.BottomLeft] : parentSlot[Side.BottomRight];
            if (s && CheckBottomSlot(ref s)) return s;
            s = r > 0 ? parentSlot[Side.BottomRight] : parentSlot[Side.BottomLeft];
            if (s && CheckBottomSlot(ref s)) return s;
            s = null;
            return s;
        }

        public override bool OnDefaultClick(Slot selected)
        {
            bool result = false;

            // A Rainbow in the selected slot gives false with no feedback. Otherwise the click
            // sound plays and Bell_toll restarts after the current animation is stopped.
            if ( selected != null && ( selected.GetChip<Rainbow>() != null ) )
            {
                result = false;
            }
            else
            {
                MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.ClickClipName, 0f);
                StopAnimation();
	            PlayAnimation("Bell_toll");
	            result = true;
            }

            return result;
        }

        public override bool OnSwapBoosterSwap(Side swapSide)
        {
            bool result = true;

            Slot slot = parentSlot[swapSide];
            
            // A neighbouring Rainbow gives false; a missing slot leaves the result true.
            if ( slot && ( slot.GetChip<Rainbow>() != null ) )
            {
                result = false;
            }

            return result;
        }
	}
}
