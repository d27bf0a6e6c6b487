/*
 * Per-slot component that, on each frame the session allows, moves the slot's settled chip lower.
 * It first tries straight down the column as far as free slots reach, and otherwise slides
 * diagonally into the bottom-left or bottom-right slot. A move invokes this slot's OnChipRemoved
 * and then hands the chip to the target with SetChip. Initialize sets the slot and adds this
 * component to FieldAssistant's allSlotGravities, and OnDestroy removes it while that singleton
 * still exists.
 */
using UnityEngine;

namespace Match3Engine
{
    [RequireComponent(typeof(Slot))]
    public class SlotGravity : MonoBehaviour
    {
        public Slot slot;
        public Chip chip;

        public bool checkWalls = false;
        public bool checkPortals = false;

        private const float RANDOM_CHECK_VALUE = 0.5f;

        public void Initialize(Slot sl)
        {
            this.slot = sl;
            MonoSingleton<FieldAssistant>.Instance.allSlotGravities.Add(this);
        }

        private void OnDestroy()
        {
            if (MonoSingleton<FieldAssistant>.HasInstance)
            {
                MonoSingleton<FieldAssistant>.Instance.allSlotGravities.Remove(this);
            }
        }

        void Update()
        {
            GravityReaction();
        }

        public void GravityReaction()
        {
            if (!MonoSingleton<SessionAssistant>.Instance.CanISolveGravity()) return;

            // Ignoring Chips
            this.chip = slot.GetChip();

            // Chips flagged LockGravity or move, and slots that are locked or gravity-locked, are
            // left alone.
            if (!this.chip || chip.LockGravity || chip.move || this.slot.locked ||
                this.slot.LockGravity)
                return;

            // Only a chip resting exactly on the slot's position is moved, so a chip still
            // travelling here is not passed on mid-flight.
            if (transform.position != this.chip.transform.position) return;

            // Ignoring OUT Portals
            if (checkPortals)
            {
                // With checkPortals on, a chip over a portal with isInput set stays put, as does
                // one whose bottom neighbour awaits a chip or carries a portal with isInput
                // cleared.
                if (this.slot.GetSubstrate<Portal>() && this.slot.GetSubstrate<Portal>().isInput)
                    return;

                Slot botSlot = this.slot[Side.Bottom];

                if (botSlot)
                {
                    if (botSlot.waitChip)
                        return;

                    if (botSlot.GetSubstrate<Portal>() && !botSlot.GetSubstrate<Portal>().isInput)
                        return;
                }
            }

            // BOTTOM

            if (MoveBottom(this.slot[Side.Bottom])) return;

            // BOTTOM LEFT-RIGHT

            if (Random.value > RANDOM_CHECK_VALUE)
            {
                // Random.value lies in [0, 1], so about half the time the left side is tried
                // first, which keeps diagonal flow from favouring one side.
                Slide(this.slot[Side.BottomLeft], Side.Left);
                Slide(this.slot[Side.BottomRight], Side.Right);
            }
            else
            {
                Slide(this.slot[Side.BottomRight], Side.Right);
                Slide(this.slot[Side.BottomLeft], Side.Left);
            }
        }

        /// <summary>
        /// Walks down while each next slot accepts the chip and places it in the last one that
        /// accepts. With two free slots below and an occupied one under them, the chip drops two
        /// slots in one call.
        /// </summary>
        private bool MoveBottom(Slot sl)
        {
            bool moved = false;

            Slot s = sl;

            while (CanMoveBottom(s))
            {

                moved = true;
                sl = s;
                s = s[Side.Bottom];

            }

            if (moved)
            {
                this.slot.OnChipRemoved?.Invoke();
                sl.SetChip(this.chip);
            }

            return moved;
        }

        /// <summary>
        /// A slot whose chip is being destroyed counts as free, and a wall on the target's top edge
        /// blocks entry from above.
        /// </summary>
        private bool CanMoveBottom(Slot botSl)
        {
            return botSl &&
                    !botSl.LockGravity &&
                    !botSl.waitChip &&
                    !botSl.GetWall(Side.Top) &&
                    (!botSl.GetChip() || botSl.GetChip().destroing);
        }

        private void Slide(Slot slideSlot, Side side)
        {
            if (slideSlot && !slideSlot.LockGravity && !slideSlot.GetChip() && !slideSlot.waitChip
                && CheckPortals(slideSlot) && CheckWalls(slideSlot, side))
            {
                if (IsVerticalGravityLocked(slideSlot[Side.Top]))
                {
                    this.slot.OnChipRemoved?.Invoke();
                    slideSlot.SetChip(this.chip);
                }
            }
        }

        /// <summary>
        /// Allows a slide only when nothing can fall into the target from above. It scans up from
        /// the slot over the target: the first chip decides (a wall under it, or its own
        /// LockGravity), and a slot with abilities decides by its LockGravity. A column with
        /// neither counts as locked only when no birth point sits above, and a null top slot counts
        /// as locked.
        /// </summary>
        private bool IsVerticalGravityLocked(Slot topSlot)
        {
            if (!topSlot) return true;

            for (Slot s = topSlot; s; s = s[Side.Top])
            {
                if (s.GetChip())
                {
                    if (s.GetWall(Side.Bottom))
                        return true;

                    return s.GetChip().LockGravity;
                }

                if (s.GetAbilities().Length > 0)
                    return s.LockGravity;
            }

            return !HasSlotGeneratorInColumn(topSlot);
        }

        private bool HasSlotGeneratorInColumn(Slot topSl)
        {
            if (topSl)
            {
                var birth = topSl.hasBirthPoint;

                while (!birth)
                {
                    topSl = topSl[Side.Top];

                    if (topSl) birth = topSl.hasBirthPoint;
                    else return false;
                }

                return true;

            }

            return false;
        }

        /// <summary>
        /// With checkPortals on, the target may hold no portal, an input portal, or a portal whose
        /// connected slot has LockGravity set.
        /// </summary>
        private bool CheckPortals(Slot slideSlot)
        {
            if (!checkPortals) return true;

            return !slideSlot.GetSubstrate<Portal>() || slideSlot.GetSubstrate<Portal>().isInput ||
                   slideSlot.GetSubstrate<Portal>().Connected.slot.LockGravity;
        }

        /// <summary>
        /// Blocks a slide when this slot has walls both below and on the slide side, or when the
        /// target has a wall on the side Utils.MirrorSide returns plus either a top wall or a wall
        /// on this slot's slide side.
        /// </summary>
        private bool CheckWalls(Slot slideSlot, Side side)
        {
            if (!checkWalls) return true;

            if (this.slot.GetWall(Side.Bottom) && this.slot.GetWall(side)) return false;

            if (slideSlot.GetWall(Utils.MirrorSide(side)) && ((slideSlot.GetWall(Side.Top) || (this.slot.GetWall(side)))))
                return false;

            return true;
        }
    }
}
