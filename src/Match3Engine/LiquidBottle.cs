/*
 * Animates a fill level toward a target: FillIn moves the target, FillingProgressLimit, and starts
 * one coroutine that moves FillingProgress toward it frame by frame, raising OnProccesing each
 * step and OnFilled or OnEmptied when it stops at a bound. ReservedCapacity is a separate counter
 * clamped to the same capacity, and nothing here ties it to the fill level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine
{
    public class LiquidBottle : MonoBehaviour, ILiquidBottle
    {
        #region field

        public float ProccesSpeed;

        float _capacity;
        #endregion

        #region prop

        public float ReservedCapacity
        {
            get;
            private set;
        }

        public float FillingProgress
        {
            get;
            private set;
        }

        public float FillingProgressLimit
        {
            get;
            private set;
        }

        public float Capacity {
            get {
                return _capacity;
            }
            set {
                // Negative values become 0. With Capacity 0, both Filled and Emptied hold at
                // progress 0.
                _capacity = Mathf.Clamp (value, 0f, float.MaxValue);
            }
        }

        public bool Filled
        {
            get
            {
                return Capacity <= FillingProgress;
            }
        }

        public bool Emptied
        {
            get
            {
                return FillingProgress <= 0f;
            }
        }

        public bool FullReserve
        {
            get
            {
                return Capacity <= ReservedCapacity;
            }
        }

        public bool EmptyReserve
        {
            get
            {
                return ReservedCapacity <= 0f;
            }
        }

        public bool Processing {
            get;
            private set;
        }

        #endregion

        #region action

        public UnityAction<LiquidBottle> OnFilled;
        public UnityAction<LiquidBottle> OnEmptied;
        public UnityAction<LiquidBottle> OnProccesing;

        #endregion

        #region method

        public void ReserveCapacity (float amount)
        {
            // amount may be negative to release reserve; e.g. Capacity 10, reserved 8, amount 5
            // clamps to 10.
            var val = Mathf.Clamp (ReservedCapacity + amount, 0f, Capacity);

            if (ReservedCapacity < val || val < ReservedCapacity) {
                ReservedCapacity = val;
            }
        }

        #endregion

        #region ilr

        public void FillIn (float amount)
        {
            // Negative amounts lower the target. The Processing flag keeps a single coroutine,
            // which rereads the target every frame, so later calls only retarget it.
            var val = Mathf.Clamp (FillingProgressLimit + amount, 0f, Capacity);

            if (FillingProgressLimit < val || val < FillingProgressLimit) {
                FillingProgressLimit = val;

                if (! Processing) {
                    Processing = true;

                    StartCoroutine (ProccesRoutine ());
                }
            }
        }

        IEnumerator ProccesRoutine ()
        {
            int checkValue = 3;

            while (FillingProgress != FillingProgressLimit) {
                var diff = FillingProgressLimit - FillingProgress;

                // Large gaps speed up linearly: ProccesSpeed 2 and diff 9 give 2*9/3 = 6 units per
                // second; when draining, diff is negative, so the base speed is used. ProccesSpeed
                // must be positive for the target to be reached.
                var speed = diff > checkValue ? ProccesSpeed * diff / checkValue : ProccesSpeed;

                FillingProgress = Mathf.MoveTowards (FillingProgress, FillingProgressLimit, Time.deltaTime * speed);

                EventHelper.SafeCall (OnProccesing, this);

                yield return 0;
            }

            Processing = false;

            // Filled is tested first, so at Capacity 0 OnFilled fires; stopping between the bounds
            // raises neither event.
            if (Filled) {
                EventHelper.SafeCall (OnFilled, this);
            } else if (Emptied) {
                EventHelper.SafeCall (OnEmptied, this);
            }
        }
        #endregion
    }
}
