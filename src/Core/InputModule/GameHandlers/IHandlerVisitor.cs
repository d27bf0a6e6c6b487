using Match3Engine;
using Match3Engine.Core.Ability;

namespace Core.InputModule.GameHandlers
{
    /// <summary>An input mode: what a press, click or swap on a board item does.</summary>
    public interface IHandlerVisitor
    {
        void OnActivate();
        void OnDeactivate();
        void OnPressDown(Slot slot);
        void OnPressDown(Chip chip);
        void OnPressUp(Slot slot);
        void OnPressUp(Chip chip);
        void OnClick(Slot slot);
        void OnClick(Chip chip);
        void OnClick(Ability ability);
        void OnClick(Substrate substrate);
        void OnSwap(Chip chip, Side swapSide);
    }
}
