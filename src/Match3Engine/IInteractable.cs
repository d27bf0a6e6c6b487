using Core.InputModule.GameHandlers;

namespace Match3Engine
{
    /// <summary>What a board item does under the default tap, the hammer and the swap booster.</summary>
    public interface IInteractable
    {
        bool OnDefaultClick(Slot selected);
        void OnHammerClick(HammerHandlerVisitor visitor);
        bool OnSwapBoosterSwap(Side swapSide);
    }
}
