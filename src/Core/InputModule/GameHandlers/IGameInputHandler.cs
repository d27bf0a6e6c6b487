using Match3Engine;
using UnityEngine;

namespace Core.InputModule.GameHandlers
{
    /// <summary>A board item that takes the game input events of ControlAssistant.</summary>
    public interface IGameInputHandler
    {
        void HandleDown(IHandlerVisitor visitor);
        void HandleUp(IHandlerVisitor visitor);
        void HandleClick(IHandlerVisitor visitor);
        void HandleSwap(IHandlerVisitor visitor, Side side);
        void HandleMove(IHandlerVisitor visitor, Vector3 position, Side side);
    }
}
