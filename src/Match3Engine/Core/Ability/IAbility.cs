/*
 * The contract of one layer on a board piece. The lock flags let the layer stop gravity, matching,
 * near-matching, replacement or swapping. The bool hooks report whether a board event took effect,
 * and the input hooks receive an IHandlerVisitor to call back.
 */
using Core.InputModule.GameHandlers;
using UnityEngine;

namespace Match3Engine.Core.Ability
{
    /// <summary>One layer of a piece's behaviour stack (see AbilityRoot).</summary>
    public interface IAbility
    {
        bool LockGravity { get; set; }
        bool LockMatch { get; set; }
        bool LockMatchNear { get; set; }
        bool LockReplace { get; set; }
        bool LockSwap { get; set; }
        int X { get; }
        int Y { get; }
        AbilityRoot GetRoot();
        void SetRoot(AbilityRoot root);
        void OnFocused();
        void OnUnfocused();
        bool OnMatch();
        bool OnExplode();
        bool OnMatchNear(int nearId);
        bool OnClear();
        void OnClick(IHandlerVisitor visitor);
        void OnPressDown(IHandlerVisitor visitor);
        void OnPressUp(IHandlerVisitor visitor);
        void OnSwap(IHandlerVisitor visitor, Side swapSide);
        void OnMove(IHandlerVisitor visitor, Vector3 position, Side side);
        void OnHighlight(bool status);
    }
}
