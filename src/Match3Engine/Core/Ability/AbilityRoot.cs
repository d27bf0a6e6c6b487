/*
 * Base class for board elements that carry a stack of attached abilities, where the ability at
 * index 0 is the active one. Most events (match, explode, click, press, swap, highlight) go to
 * that top ability if one exists, otherwise to the abstract Do* methods that subclasses implement.
 * Each Lock flag combines the root's own value with every attached ability's value, so a lock set
 * by any one of them locks the whole element. AddAbility and RemoveAbility move focus between the
 * old top and the new top and attach or detach the ability's transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Match3Engine.Core.Ability
{
    public abstract class AbilityRoot : MonoBehaviour, IAbility
    {
        #region Fields

        /// <summary>
        /// FormerlySerializedAs keeps inspector values that were saved under the old field names.
        /// </summary>
        [FormerlySerializedAs("lockSwap")]
        [Header("AbilityRoot Properties")]
        [SerializeField] private bool _lockSwap;

        [FormerlySerializedAs("lockGravity")]
        [SerializeField] private bool _lockGravity;

        [FormerlySerializedAs("lockMatch")]
        [SerializeField] private bool _lockMatch;

        [SerializeField][FormerlySerializedAs("lockReplace")] private bool _lockReplace;
        [SerializeField] private bool _lockMatchNear;

        [SerializeField] private int _priority;

        #endregion


        #region Properties

        public int Priority => _priority;

        /// <summary>
        /// A logical OR of the root's own flag and each attached ability's LockGravity; the loop
        /// stops at the first true. The setter changes only the root's own flag, so a lock coming
        /// from an ability cannot be cleared here. The other Lock properties follow the same
        /// pattern.
        /// </summary>
        public bool LockGravity {
            get {
                var tResult = _lockGravity;

                for (var j = 0; j < _abilities.Count && !tResult; ++j) {
                    // The cast is needed because abilities are stored as MonoBehaviour; the
                    // constraint on AddAbility ensures that each one also implements IAbility.
                    IAbility tAbility = (IAbility)_abilities[j];
                    tResult = tAbility.LockGravity;
                }

                return tResult;
            }
            set { _lockGravity = value; }
        }

        public bool LockMatch {
            get {
                var tResult = _lockMatch;

                for (var j = 0; j < _abilities.Count && !tResult; ++j) {
                    IAbility tAbility = (IAbility)_abilities[j];
                    tResult = tAbility.LockMatch;
                }

                return tResult;
            }
            set { _lockMatch = value; }
        }

        public bool LockMatchNear {
            get {
                var tResult = _lockMatchNear;

                for (var j = 0; j < _abilities.Count && !tResult; ++j) {
                    IAbility tAbility = (IAbility)_abilities[j];
                    tResult = tAbility.LockMatchNear;
                }

                return tResult;
            }
            set { _lockMatchNear = value; }
        }

        public bool LockReplace {
            get {
                var tResult = _lockReplace;

                for (var j = 0; j < _abilities.Count && !tResult; ++j) {
                    IAbility tAbility = (IAbility)_abilities[j];
                    tResult = tAbility.LockReplace;
                }

                return tResult;
            }
            set { _lockReplace = value; }
        }

        public bool LockSwap {
            get {
                var tResult = _lockSwap;

                for (var j = 0; j < _abilities.Count && !tResult; ++j) {
                    IAbility tAbility = (IAbility)_abilities[j];
                    tResult = tAbility.LockSwap;
                }

                return tResult;
            }
            set { _lockSwap = value; }
        }

        public abstract int X { get; }
        public abstract int Y { get; }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Abilities receive this root through SetRoot when they are added and receive null when
        /// they are removed.
        /// </summary>
        public abstract AbilityRoot GetRoot();
        public abstract void SetRoot(AbilityRoot root);
        protected abstract bool DoMatch();
        protected abstract bool DoExplode();
        protected abstract bool DoMatchNear(int nearId);
        protected abstract bool DoClear();
        protected abstract void DoFocused();
        protected abstract void DoUnocused();

        protected abstract void DoPressDown(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor);

        protected abstract void DoPressUp(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor);

        protected abstract void DoClick(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor);

        protected abstract void DoSwap(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor, Side swapSide);

        protected abstract void DoMove(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor, Vector3 position, Side side);

        #endregion


        #region Handlers

        public abstract void DoHighlight(bool status);

        #endregion

        #region Variables

        /// <summary>
        /// An ordered stack with the newest ability first, and index 0 receives forwarded events.
        /// Entries are stored as MonoBehaviour so their transforms can be reparented, and they are
        /// cast to IAbility on use.
        /// </summary>
        private List<MonoBehaviour> _abilities = new List<MonoBehaviour>();

        #endregion

        #region Calls

        /// <summary>
        /// Unfocuses the current top, or the root itself when no ability is attached, before
        /// inserting, so focus passes to the new ability. With setParent, the ability becomes a
        /// child with zero local position and unit scale; passing false to SetParent keeps local
        /// rather than world values.
        /// </summary>
        public void AddAbility<T>(T ability, bool setParent = true) where T : MonoBehaviour, IAbility {
            if (0 < _abilities.Count) {
                var tAbility = (IAbility)_abilities[0];
                tAbility.OnUnfocused();
            } else {
                OnUnfocused();
            }

            // Inserting at 0 makes the newest ability the event receiver: for a stack [A], adding
            // B gives [B, A].
            _abilities.Insert(0, ability);
            ability.SetRoot(this);
            ability.OnFocused();

            if (setParent) {
                var tTransform = ability.transform;
                tTransform.SetParent(transform, false);
                tTransform.localPosition = Vector3.zero;
                tTransform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Accepts any ability in the list, not only the top one. Focus then goes to whatever is
        /// now at index 0, or back to the root when the list is empty. The ability's transform is
        /// detached to the scene root.
        /// </summary>
        public void RemoveAbility<T>(T ability) where T : MonoBehaviour, IAbility {
            ability.OnUnfocused();
            _abilities.Remove(ability);
            ability.SetRoot(null);
            ability.transform.SetParent(null);

            if (0 < _abilities.Count) {
                var tAbility = (IAbility)_abilities[0];
                tAbility.OnFocused();
            } else {
                OnFocused();
            }
        }

        /// <summary>
        /// Compares the exact runtime type, so an instance of a subclass of T is not found. Returns
        /// the newest match or null.
        /// </summary>
        public T GetAbility<T>() where T : MonoBehaviour, IAbility {
            T result = null;
            var tType = typeof(T);

            for (var i = 0; i < _abilities.Count; ++i) {
                if (tType == _abilities[i].GetType()) {
                    result = (T)_abilities[i];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Entries that are not Ability become null through the as cast, so the array always has
        /// the same length as the list.
        /// </summary>
        public Ability[] GetAbilities() {
            return _abilities.Select(a => a as Ability).ToArray();
        }

        public IAbility[] GetIAbilities() {
            return _abilities.Select(a => a as IAbility).ToArray();
        }

        public Ability GetFirstAbility() {
            Ability[] tAbilities = GetAbilities();

            if (tAbilities.Length > 0) {
                return tAbilities[0];
            }

            return null;
        }

        /// <summary>
        /// Checks only the top ability and returns null if it is not a T, even when a deeper entry
        /// is.
        /// </summary>
        public T GetFirstAbility<T>() where T : Ability {
            Ability[] tAbilities = GetAbilities();

            if (tAbilities.Length > 0 && tAbilities[0] is T) {
                return tAbilities[0] as T;
            }

            return null;
        }

        public void OnFocused() {
            DoFocused();
        }

        public void OnUnfocused() {
            DoUnocused();
        }

        /// <summary>
        /// Only the top ability handles the event; the root's own DoExplode runs only when no
        /// ability is attached. OnMatch, OnMatchNear, OnClick, OnPressDown, OnPressUp, OnSwap and
        /// OnHighlight forward in the same way.
        /// </summary>
        public bool OnExplode() {
            bool tResult;

            if (0 < _abilities.Count) {
                IAbility tAbility = (IAbility)_abilities[0];
                tResult = tAbility.OnExplode();
            } else {
                tResult = DoExplode();
            }

            return tResult;
        }

        public bool OnMatch() {
            bool tResult;

            if (0 < _abilities.Count) {
                var tAbility = (IAbility)_abilities[0];
                tResult = tAbility.OnMatch();
            } else {
                tResult = DoMatch();
            }

            return tResult;
        }

        public bool OnMatchNear(int nearId) {
            var tResult = false;

            if (0 < _abilities.Count) {
                var tAbility = (IAbility)_abilities[0];
                tResult = tAbility.OnMatchNear(nearId);
            } else {
                tResult = DoMatchNear(nearId);
            }

            return tResult;
        }

        /// <summary>
        /// Calls OnClear on the element at index 0 tCount times, with tCount fixed before the loop.
        /// It then clears the root itself and returns true in every case.
        /// </summary>
        public bool OnClear() {
            var tCount = _abilities.Count;
            for (var i = 0; i < tCount; ++i) {
                IAbility tAbility = (IAbility)_abilities[0];
                tAbility.OnClear();
            }

            DoClear();
            return true;
        }


        public void OnClick(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor) {
            if (0 < _abilities.Count) {
                var tAbility = (IAbility)_abilities[0];
                tAbility.OnClick(visitor);
            } else {
                DoClick(visitor);
            }
        }

        /// <summary>
        /// Unlike the other handlers, moves go straight to the root's DoMove and are not forwarded
        /// to an attached ability.
        /// </summary>
        public void OnMove(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor, Vector3 position, Side side) {
            DoMove(visitor, position, side);
        }

        public void OnPressDown(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor) {
            if (0 < _abilities.Count) {
                IAbility tAbility = (IAbility)_abilities[0];
                tAbility.OnPressDown(visitor);
            } else {
                DoPressDown(visitor);
            }
        }

        public void OnPressUp(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor) {
            if (0 < _abilities.Count) {
                IAbility tAbility = (IAbility)_abilities[0];
                tAbility.OnPressUp(visitor);
            } else {
                DoPressUp(visitor);
            }
        }

        public void OnSwap(global::Core.InputModule.GameHandlers.IHandlerVisitor visitor, Side swapSide) {
            if (0 < _abilities.Count) {
                IAbility tAbility = (IAbility)_abilities[0];
                tAbility.OnSwap(visitor, swapSide);
            } else {
                DoSwap(visitor, swapSide);
            }
        }

        public void OnHighlight(bool status) {
            if (0 < _abilities.Count) {
                IAbility tAbility = (IAbility)_abilities[0];
                tAbility.OnHighlight(status);
            } else {
                DoHighlight(status);
            }
        }

        #endregion
    }
}
