/*
 * A single shared handler for taps and drags in normal play. It remembers one selected slot
 * between taps. A tap on a chip always clears the old highlight first. It then either swaps the
 * old selection with a neighbour or lets the chip decide whether it becomes the new selection.
 * OnDeactivate is the one place the selection is cleared and hidden.
 */
using Match3Engine;
using Match3Engine.Core.Ability;

namespace Core.InputModule.GameHandlers
{
    /// <summary>
    /// The normal play mode: a drag swaps a chip with its neighbour, a tap selects a chip (a tap on
    /// a neighbour of the selected one swaps them) and plays the item's tap reaction, and a tap on
    /// a bomb sets it off for one move.
    /// </summary>
    public class DefaultHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// Built on the first GetInstance call and reused after that, so the selection survives
        /// while this mode is switched away and back.
        /// </summary>
        private static DefaultHandlerVisitor _instance;

        /// <summary>
        /// The slot whose chip shows the highlight. It is null when nothing is selected.
        /// </summary>
        private Slot _selectedSlot;

        private DefaultHandlerVisitor() { }

        public static DefaultHandlerVisitor GetInstance()
        {
            return _instance ?? (_instance = new DefaultHandlerVisitor());
        }

        public Slot GetSelectedSlot()
        {
            return _selectedSlot;
        }

        public void OnActivate() { }

        public void OnDeactivate()
        {
            if (_selectedSlot)
                _selectedSlot.HideSelection();
            _selectedSlot = null;
        }

        public void OnPressDown(Slot slot) { }

        public void OnPressDown(Chip chip) { }

        public void OnPressUp(Slot slot) { }

        public void OnPressUp(Chip chip) { }

        public void OnClick(Slot slot)
        {
            slot.OnDefaultClick(null);
        }

        public void OnClick(Chip chip)
        {
            if (chip is Bomb bomb)
            {
                // EventCount rises on every bomb tap. A move is spent only when ActivatePowerup
                // returns true.
                SessionAssistant.Instance.EventCount++;
                if (bomb.ActivatePowerup())
                {
                    SessionAssistant.Instance.MovesCount--;
                    SessionAssistant.logic.OnMoveMade();
                }

                return;
            }

            // The old selection is copied before OnDeactivate nulls the field, so the swap check
            // below can still use it.
            var selected = _selectedSlot;
            OnDeactivate();
            var slot = chip.parentSlot;
            // A swap needs an earlier selection that is a different slot and still holds a chip.
            if (selected && slot && selected != slot && selected.GetChip())
            {
                foreach (var side in new[] { Side.Top, Side.Bottom, Side.Left, Side.Right })
                {
                    // The indexer gives the neighbour on that side. For example, if the tapped
                    // slot is the selected slot's Left neighbour, the selected chip swaps Left and
                    // nothing gets selected.
                    if (selected[side] == slot)
                    {
                        selected.GetChip().Swap(side);
                        return;
                    }
                }
            }

            // The chip hears the previous selection and decides through its return value whether
            // its slot becomes selected. A chip with no parent slot is never selected.
            if (chip.OnDefaultClick(selected) && slot)
            {
                _selectedSlot = slot;
                slot.ShowSelection();
            }
        }

        public void OnClick(Ability ability)
        {
            ability.OnDefaultClick(null);
        }

        public void OnClick(Substrate substrate)
        {
            substrate.OnDefaultClick(null);
        }

        public void OnSwap(Chip chip, Side swapSide)
        {
            chip.Swap(swapSide);
        }
    }
}
