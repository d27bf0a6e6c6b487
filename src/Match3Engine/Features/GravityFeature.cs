/*
 * Moves the owning transform toward its parent slot's transform each frame, accelerating from 0.6
 * up to a cap and snapping each axis once the gap is smaller than one frame's step. SetParent sets
 * the target and picks 40/35 when the x offset exceeds 0.1, else 30/25. Update holds the fall
 * while ActivateGravity(false) is in effect, while the session shuffles or forbids gravity, and,
 * for a chip at rest, while matches are pending. The callbacks from a Chip fire when a fall starts
 * and when it ends.
 */
using System;
using UnityEngine;

namespace Match3Engine.Features
{
    public class GravityFeature: FeatureBeh
    {
        /// <summary>
        /// Only a Chip supplies callbacks; any other element moves with both left null, which the
        /// ?.Invoke calls tolerate.
        /// </summary>
        public override void Initialize(IElement iElement)
        {
            if (iElement is Chip chip)
            {
                _onStartGravity = chip.OnStartGravity;
                _onFinishGravity = chip.OnFinishGravity;
            }
        }

        #region INITIALIZATION DATA

        /// <summary>
        /// These apply until SetParent receives a non-null transform, and they equal the
        /// straight-fall pair it picks.
        /// </summary>
        private float _acceleration = 30f;
        private float _velocityLimit = 25f;

        #endregion

        private Action      _onStartGravity;
        private Action      _onFinishGravity;
        private bool        _move;
        private bool        _lockMove;
        private float       _velocity;
        private Vector3     _moveVector;
        private Vector3     _lastPosition;
        private Vector3     _zVector       = new Vector3();
        private Transform   _tr;
        private Transform   _parentTr;

        private void Awake()
        {
            _tr = transform;
        }

        private void Update()
        {
            if (_lockMove) return;
            if (MonoSingleton<SessionAssistant>.Instance.shuffling) return;
            if (!MonoSingleton<SessionAssistant>.Instance.CanIGravity()) return;
            // A chip already moving keeps falling while matches are pending; only a chip at rest
            // waits.
            if (MonoSingleton<SessionAssistant>.Instance.matching > 0 && !_move) return;

            TryMoveChipByGravity();
        }

        private void TryMoveChipByGravity()
        {
            _moveVector.x = 0;
            _moveVector.y = 0;

            if (_parentTr && _parentTr.position != _tr.position) // parent means the bottom slot
            {
                if (!_move)
                {
                    _move     = true;
                    // Starting at 0.6 rather than 0 means the chip moves on its very first frame.
                    _velocity = 0.6f;
                    _onStartGravity?.Invoke();
                }

                // At 60 frames per second an acceleration of 30 adds 0.5 per frame, so the 25 cap
                // is reached after about 49 frames.
                _velocity += _acceleration * Time.deltaTime;

                if (_velocity > _velocityLimit)
                {
                    _velocity = _velocityLimit;
                }

                _lastPosition = _tr.position;

                // Snapping an axis whose gap is below one frame's step prevents overshoot;
                // velocity 10 with deltaTime 0.02 gives a 0.2 step, so a 0.15 gap snaps.
                if (Mathf.Abs(_tr.position.x - _parentTr.position.x) < _velocity * Time.deltaTime)
                {
                    _zVector   = _tr.position;
                    _zVector.x = _parentTr.position.x;
                    _tr.position = _zVector;
                }

                if (Mathf.Abs(_tr.position.y - _parentTr.position.y) < _velocity * Time.deltaTime)
                {
                    _zVector   = _tr.position;
                    _zVector.y = _parentTr.position.y;
                    _tr.position = _zVector;
                }

                // Only each sign matters after normalizing; a diagonal (10, -10) becomes about
                // (0.707, -0.707), so each axis moves slower than in a straight fall.
                if (_tr.position.x < _parentTr.position.x)
                {
                    _moveVector.x = 10;
                }

                if (_tr.position.x > _parentTr.position.x)
                {
                    _moveVector.x = -10;
                }

                if (_tr.position.y < _parentTr.position.y)
                {
                    _moveVector.y = 10;
                }

                if (_tr.position.y > _parentTr.position.y)
                {
                    _moveVector.y = -10;
                }

                _moveVector  =  _moveVector.normalized * _velocity;
                _tr.position += _moveVector * Time.deltaTime;
            }
            else if (_move)
            {
                // The end of a fall is seen one frame after the last snap, when the positions
                // compare equal; the velocity reset makes the next fall start again from 0.6.
                _move       = false;
                _velocity   = 0;
                _moveVector = Vector3.zero;
                _onFinishGravity?.Invoke();
            }
        }

        private void ChangeGravitySpeed(float acceleration, float speedLimit)
        {
            _acceleration   = acceleration;
            _velocityLimit = speedLimit;
        }

        public void ActivateGravity(bool status)
        {
            _lockMove = !status;
        }

        public void SetParent(Transform tr)
        {
            _parentTr = tr;

            if (_parentTr)
            {
                if (Mathf.Abs(_parentTr.position.x - _tr.position.x) > 0.1f)
                {
                    ChangeGravitySpeed(40f, 35f);
                }
                else
                {
                    ChangeGravitySpeed(30f, 25f);
                }
            }
        }
    }
}
