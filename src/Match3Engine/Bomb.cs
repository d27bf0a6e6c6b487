/*
 * A bomb chip that clears nearby slots when it goes off. Taps, matches, explosions, clears and
 * hammer hits all lead to ExplodeRoutine. That routine collects the slot pattern from
 * BoostManager, sorts it nearest first and explodes each slot in waves. Throughout, it holds the
 * session's animate and matching counters. Each run spends one charge, and the chip is collected
 * and destroyed on the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A bomb chip: tapped, swapped or hit by another explosion it blows up the slots around it
    /// (radius 0 is a line across the board; a mix with another bomb uses the mixed pattern),
    /// gives its energy and is gone once its charges are spent.
    /// </summary>
    public class Bomb : Chip
    {
        public int Radius;
        public int Energy = 1;
        public int Charge = 1;
        public bool isHorExplosion;
        public MinMaxValueInt mixBombRange = new MinMaxValueInt(3, 6);

        [HideInInspector] public BoostManager.ExplosionMixType ExplosionMix = BoostManager.ExplosionMixType.None;

        protected override void Awake()
        {
            base.Awake();
            // Registers in the field's cache on creation; OnDestroy removes it again.
            FieldAssistant.Instance.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Checked first because the field may already be torn down when the bomb is destroyed.
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.GetCachedMonoItems<Bomb>()?.Remove(this);
        }

        /// <summary>Sets the line of a radius-0 bomb: 0 is horizontal, anything else vertical.</summary>
        public void ChangeLineExplosion(int direction)
        {
            isHorExplosion = direction == 0;
        }

        /// <summary>The player's tap: the bomb goes off when it is free to.</summary>
        public bool ActivatePowerup()
        {
            // A tap is refused while the chip is moving, matching, being destroyed, swap-locked or
            // not in a slot. A refusal returns false so the caller knows nothing happened.
            if (destroing || move || matching || LockSwap || !parentSlot)
                return false;
            ActivatePowerupNow();
            SessionAssistant.logic.MovementIDChanged();
            return true;
        }

        public void ActivatePowerupNow()
        {
            // Chain triggers skip the move and match checks and only need the bomb to be alive and
            // in a slot.
            if (destroing || !parentSlot)
                return;
            StartCoroutine(ExplodeRoutine());
        }

        protected virtual void GetExplosionSlots(List<BoostManager.SlotDistance> slots)
        {
            var boost = BoostManager.Instance;
            // A mix pattern takes priority over the radius. Radius 0 uses the line pattern set by
            // isHorExplosion.
            if (ExplosionMix != BoostManager.ExplosionMixType.None)
                boost.GetExplosionMapForMix(ExplosionMix, X, Y, slots);
            else if (Radius == 0)
                boost.GetExplosionMapForBombR0(X, Y, isHorExplosion, slots);
            else
                boost.GetExplosionMapForBomb(X, Y, Radius, slots);
        }

        private IEnumerator ExplodeRoutine()
        {
            var session = SessionAssistant.Instance;
            // Kept before ParentRemove so the bomb's own slot can still be skipped in the loop.
            var slot = parentSlot;
            // Only the last charge destroys the bomb. With Charge 2, the first run leaves it on
            // the board with 1 charge.
            destroing = Charge <= 1;
            matching = true;
            // Incremented here and decremented at the end, keeping the session busy for the whole
            // explosion.
            session.Animate(1);
            session.Matching(1);

            var slots = new List<BoostManager.SlotDistance>();
            GetExplosionSlots(slots);
            // Nearest slots first, so the blast spreads outward.
            slots.Sort((a, b) => a.distance.CompareTo(b.distance));

            AudioAssistant.Instance.Shot(AudioFXData.CrushClipName);
            SessionAssistant.logic.AnalyticsCollector?.OnBombsExploded(1);
            SessionAssistant.logic.CollectEnergy(Energy, this);
            // Tournament points are added only for players ready for tournaments.
            if (GameController.Instance.IsUserReadyForTournaments())
                SessionAssistant.logic.AddTournamentPoints(
                    BoostManager.Instance.GetExplosionPoints(ExplosionMix, Radius, SessionAssistant.logic.EndTPointsMultiplier),
                    transform.position, FlyingElementAnimType.M3UpThenTarget);
            if (destroing)
            {
                SessionAssistant.logic.Collect(new CollectItemData
                    { id = id, mechSettingsName = "Bomb_R" + Radius, item = transform, bornPos = transform.position, simple = true });
                ParentRemove();
            }

            // The step tracks the distance of the current wave.
            var step = 0f;
            foreach (var target in slots)
            {
                if (!target.slot || target.slot == slot)
                    continue;
                // A new wave starts only when the distance exceeds the current wave by more than
                // 1. Example: distances 1, 1, 2, 3, 3.5 wait before 2 (step becomes 2) and before
                // 3.5, so 3 joins the wave of 2.
                if (target.distance > step + 1f)
                {
                    step = target.distance;
                    yield return new WaitForSeconds(0.05f);
                }

                var chip = target.slot.GetChip();
                // Marks another powerup as set off by this bomb before its slot explodes.
                if (chip && chip.powerup != PowerupTypes.None)
                    chip.isExplodeAnotherBomb = true;
                target.slot.OnExplode();
            }

            Charge--;
            // After the first run the bomb uses its own pattern instead of the mix.
            ExplosionMix = BoostManager.ExplosionMixType.None;
            matching = false;
            session.Animate(-1);
            session.Matching(-1);
            SessionAssistant.logic.MovementIDChanged();
            // Destroyed only when no charges remain. Otherwise it stays for another activation.
            if (Charge <= 0)
                Destroy(gameObject);
        }

        protected override bool DoMatch()
        {
            // Matches, explosions and clears all set the bomb off instead of removing it directly.
            ActivatePowerupNow();
            return true;
        }

        protected override bool DoExplode()
        {
            ActivatePowerupNow();
            return true;
        }

        protected override bool DoClear()
        {
            ActivatePowerupNow();
            return true;
        }

        public override void OnHammerClick(global::Core.InputModule.GameHandlers.HammerHandlerVisitor visitor)
        {
            // The hammer goes through ActivatePowerup, so the same busy checks as a tap apply.
            visitor.ApplyHammer(this, ActivatePowerup);
        }
    }
}
