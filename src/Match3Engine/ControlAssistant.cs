/*
 * Routes pointer input on the game field to whichever IHandlerVisitor is current. Awake picks a
 * touch or desktop device handler and wires its pointer events, and Update polls it only while
 * input is unlocked and time runs; input starts locked. Each pointer position becomes a world
 * point for DeviceToGameInputAdapter, whose game events reach the current visitor, and SetVisitor
 * swaps visitors with a deactivate and activate call. MobileUpdate and DecktopUpdate separately
 * read UnityEngine.Input to detect presses, drag swaps and double taps and raise the slot Action
 * events.
 */
#region Using Directives

#region SystemDependencies

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Match3Engine.Core.Ability;

using Core.InputModule;
using Core.InputModule.DeviceHandlers;
using Core.InputModule.GameHandlers;

#endregion

#region UserDependencies



#endregion

#endregion


#region Code

namespace Match3Engine
{
    public class ControlAssistant : MonoSingleton<ControlAssistant>
    {
        /// <summary>
        /// One record per tracked finger in MobileUpdate. wasSwap marks that this finger already
        /// swapped, so its release isn't treated as a tap.
        /// </summary>
        public class TouchData
        {
            public int fingerId;

            public Chip pressedChip;

            public Slot pressedSlot;

            public Vector2 pressPoint;

            public bool wasSwap;
        }

		private IDeviceHandler _inputHandler;

		private IHandlerVisitor _handleVisitor;

		private DeviceToGameInputAdapter _deviceToGameAdapter;


		public Action<Slot> OnPressStartSlot;

        public Action<Slot> OnPressEndSlot;

        public Action<Slot> OnSelectSlot;

        public Action<Slot, Slot> OnSwap;

        public Camera controlCamera;

        private RaycastHit2D hit;

        /// <summary>
        /// Desktop press state: the slot and chip under the mouse at button down and the screen
        /// point it started from.
        /// </summary>
        private Chip _pressedChip;

        private Slot _pressedSlot;

        private Vector2 _pressPoint;

        /// <summary>
        /// Starts true, so Update polls nothing until UnlockInput runs.
        /// </summary>
        private bool _lockInput = true;

        /// <summary>
        /// Read only by the drag-swap code in MobileUpdate and DecktopUpdate.
        /// </summary>
        private bool _lockSwap;

        /// <summary>
        /// When true, presses over UI elements are not skipped by the Input-based update methods.
        /// </summary>
        private bool _disableUIOverlap;

        /// <summary>
        /// Seconds within which a second tap on a chip counts as a double tap.
        /// </summary>
        public float tapDelay = 0.5f;

        /// <summary>
        /// Time and point of the previous tap, which the next tap is compared against.
        /// </summary>
        private float _prevTapTime;

        private Vector2 _prevTapPoint;

        /// <summary>
        /// Touches MobileUpdate currently tracks, at most one per slot.
        /// </summary>
        private List<TouchData> touches = new List<TouchData>();


        /// <summary>
        /// Also disables the HUD buttons, so locking covers both the field and the HUD.
        /// </summary>
        public void LockInput()
        {
            _lockInput = true;
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
        }

        public void UnlockInput()
        {
            _lockInput = false;
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableButtons();
        }

        public bool IsInputLocked()
        {
            return _lockInput;
        }

        public void LockSwap()
        {
            _lockSwap = true;
        }

        public void UnlockSwap()
        {
            _lockSwap = false;
        }

        public void DisableUIOverlap()
        {
            _disableUIOverlap = true;
        }

        public void EnableUIOverlap()
        {
            _disableUIOverlap = false;
        }

        /// <summary>
        /// Falls back to the main camera when no control camera is set.
        /// </summary>
        void OnEnable()
        {
            if (controlCamera == null)
            {
                controlCamera = Camera.main;
            }
        }

		/// <summary>
		/// The previous visitor is deactivated first so it can clear its own state. visitor must
		/// not be null, since OnActivate is called on it.
		/// </summary>
		public void SetVisitor(IHandlerVisitor visitor)
		{
			if (_handleVisitor != null)
			{
				_handleVisitor.OnDeactivate();
			}

			_handleVisitor = visitor;
			_handleVisitor.OnActivate();
		}

		/// <summary>
		/// Returns default(T), null for reference types, when the current visitor is of another
		/// type.
		/// </summary>
		public T GetCurrentVisitor<T>() where T : IHandlerVisitor
		{
			if (_handleVisitor is T)
			{
				return (T)_handleVisitor;
			}

			return default(T);
		}

		public bool IsCurrentHandlerDefault()
		{
			return _handleVisitor is DefaultHandlerVisitor;
		}

		/// <summary>
		/// The default visitor is stored here directly, without OnActivate; later changes go
		/// through SetVisitor.
		/// </summary>
		void Awake()
		{
            if (Application.isMobilePlatform)
            {
                _inputHandler = new TouchHandler();
            }
            else
            {
			    _inputHandler = new DesktopHandler();
            }

			_handleVisitor = DefaultHandlerVisitor.GetInstance();

			_inputHandler.OnPointerDown += PointerDownHandler;
			_inputHandler.OnPointerMove += PointerMoveHandler;
			_inputHandler.OnPointerUp += PointerUpHandler;

			_deviceToGameAdapter = new DeviceToGameInputAdapter();
			_deviceToGameAdapter.OnGameHandlerDown += GameHandlerDown;
			_deviceToGameAdapter.OnGameHandlerUp += GameHandlerUp;
			_deviceToGameAdapter.OnGameHandlerClick += GameHandlerClick;
			_deviceToGameAdapter.OnGameHandlerMove += GameHandlerMove;
			_deviceToGameAdapter.OnGameHandlerSwap += GameHandlerSwap;
		}

		/// <summary>
		/// Each of these forwards the adapter's handler together with the visitor current at that
		/// moment, so what an event does depends on which visitor is active.
		/// </summary>
		private void GameHandlerDown(IGameInputHandler handler)
		{
			handler.HandleDown(_handleVisitor);
		}

		private void GameHandlerUp(IGameInputHandler handler)
		{
			handler.HandleUp(_handleVisitor);
		}

		private void GameHandlerClick(IGameInputHandler handler)
		{
			handler.HandleClick(_handleVisitor);
		}

		private void GameHandlerMove(IGameInputHandler handler, Vector3 position, Side side)
		{
			handler.HandleMove(_handleVisitor, position, side);
		}

		private void GameHandlerSwap(IGameInputHandler handler, Side side)
		{
			handler.HandleSwap(_handleVisitor, side);
		}

		private void PointerDownHandler(Vector3 screenPosition)
		{
			var pointerPosition = GetWorldPointerPosition(screenPosition);
			_deviceToGameAdapter.PointerDown(pointerPosition);
		}

		private void PointerMoveHandler(Vector3 screenPosition)
		{
			var pointerPosition = GetWorldPointerPosition(screenPosition);
			_deviceToGameAdapter.PointerMove(pointerPosition);
		}

		private void PointerUpHandler(Vector3 screenPosition)
		{
			var pointerPosition = GetWorldPointerPosition(screenPosition);
			_deviceToGameAdapter.PointerUp(pointerPosition);
		}

		/// <summary>
		/// The origin of the camera ray through the screen point serves as the world position: a
		/// point on the camera's near plane under the pointer.
		/// </summary>
		private Vector3 GetWorldPointerPosition(Vector3 screenPosition)
		{
			return controlCamera.ScreenPointToRay(screenPosition).origin;
		}

        void Update()
        {
            // Nothing is polled or dispatched while input is locked or while Time.timeScale is 0.
            if (!_lockInput && Time.timeScale > 0)
            {
				_inputHandler.Handle();
            }
        }

        /// <summary>
        /// A 2D raycast with zero direction returns the collider at that point. Returns null if
        /// nothing is hit or the hit object has no Slot.
        /// </summary>
        Slot GetSlotInTouchPosition(Vector3 pos)
        {
            Vector2 touchPosition = controlCamera.ScreenPointToRay(pos).origin;

            hit = Physics2D.Raycast(touchPosition, Vector2.zero);
            if (!hit.transform) return null;

           return hit.transform.GetComponent<Slot>();
        }

        /// <summary>
        /// Returns true when any touch was tracked in this frame, even if all of them ended and
        /// were removed.
        /// </summary>
        bool MobileUpdate()
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // A touch beginning over UI is skipped unless _disableUIOverlap is set,
                        // and so is one beginning on a slot another finger already holds.
                        if (!_disableUIOverlap && EventSystem.current.IsPointerOverGameObject(touch.fingerId)) continue;

                        Slot pressedSlot = GetSlotInTouchPosition(touch.position);

                        if (pressedSlot)
                        {
                            if (touches.Exists(x => x.pressedSlot == pressedSlot))
                                continue;

							touches.Add(new TouchData
                            {
                                fingerId = touch.fingerId,
                                pressedSlot = pressedSlot,
                                pressedChip = pressedSlot.GetChip(),
                                pressPoint = touch.position
                            });

                            if (OnPressStartSlot != null) OnPressStartSlot(pressedSlot);
                        }
                    }
                }
            }

            if (touches.Count > 0)
            {
				Touch pressedTouch =new Touch();

				// Walks backwards so that RemoveAt(i) doesn't shift entries that haven't been
				// visited yet.
				for (var i = touches.Count - 1; i >= 0; i--)
				{
					TouchData currentTouch = touches[i];

					foreach (Touch touch in Input.touches)
					{
						if (touch.fingerId == currentTouch.fingerId)
						{
							pressedTouch = touch;
						}
					}

                    if (currentTouch.pressedSlot)
                    {
						Vector2 posDelta = pressedTouch.position - currentTouch.pressPoint;

						// A drag becomes a swap once longer than 10% of screen height, e.g. 108
						// pixels on a 1080-pixel-tall screen. The larger axis picks the direction,
						// and equal x and y go sideways.
						if (!_lockSwap && currentTouch.pressedChip && posDelta.magnitude > Screen.height * 0.1f)
						{
							if (Mathf.Abs(posDelta.x) < Mathf.Abs(posDelta.y))
							{
								if (posDelta.y > 0)
								{
									currentTouch.pressedChip.Swap(Side.Top);
									if (OnSwap != null) OnSwap(currentTouch.pressedSlot, currentTouch.pressedSlot[Side.Top]);
								}
								else
								{
									currentTouch.pressedChip.Swap(Side.Bottom);
									if (OnSwap != null) OnSwap(currentTouch.pressedSlot, currentTouch.pressedSlot[Side.Bottom]);
								}
							}
							else
							{
								if (posDelta.x > 0)
								{
									currentTouch.pressedChip.Swap(Side.Right);
									if (OnSwap != null) OnSwap(currentTouch.pressedSlot, currentTouch.pressedSlot[Side.Right]);
								}
								else
								{
									currentTouch.pressedChip.Swap(Side.Left);
									if (OnSwap != null) OnSwap(currentTouch.pressedSlot, currentTouch.pressedSlot[Side.Left]);
								}
							}

							// Clearing the chip stops further swaps from the same drag, and
							// wasSwap keeps the release from counting as a tap.
							currentTouch.pressedChip = null;
							currentTouch.wasSwap = true;
						}
						if (pressedTouch.phase == TouchPhase.Ended && !currentTouch.wasSwap)
						{
							// A double tap needs a chip, the previous tap less than tapDelay ago,
							// and that tap's point within 10% of screen height. It raises
							// EventCount, and MovesCount drops by one if a bomb activates; any
							// other tap selects the slot.
							if (currentTouch.pressedChip && Time.time - _prevTapTime < tapDelay)
							{
								if (Vector2.Distance(_prevTapPoint, currentTouch.pressPoint) < Screen.height * 0.1f)
								{
									SessionAssistant.Instance.EventCount++;
									var bomb = currentTouch.pressedChip as Bomb;

									if (bomb && bomb.ActivatePowerup())
									{
										SessionAssistant.Instance.MovesCount--;
									}
								}
							}
							else if (OnSelectSlot != null && currentTouch.pressedSlot != null)
							{
								OnSelectSlot(currentTouch.pressedSlot);
							}

							// Recorded on every tap, single or double, so three quick taps on a
							// chip count as two double taps.
							_prevTapPoint = currentTouch.pressPoint;
							_prevTapTime = Time.time;
						}
                    }
					// Every ending touch closes the HUD booster buttons if shown, drops its record
					// and raises OnPressEndSlot.
					if (pressedTouch.phase == TouchPhase.Ended)
					{
						if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").IsBoosterButtonsShown)
						{
							ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").OnSettingsPressed(false);
						}

						touches.RemoveAt(i);

						if (OnPressEndSlot != null && currentTouch.pressedSlot != null)
						{
							OnPressEndSlot(currentTouch.pressedSlot);
						}
					}
				}

                return true;
            }
            return false;
        }

        /// <summary>
        /// Single-pointer mouse version of MobileUpdate, with thresholds of 5% of screen height
        /// instead of 10%, e.g. 54 pixels on a 1080-pixel-tall screen.
        /// </summary>
        void DecktopUpdate()
        {
            // Desktop testing
            if (Input.GetMouseButtonDown(0))
            {
                if (!_disableUIOverlap && EventSystem.current.IsPointerOverGameObject()) return;

                Vector2 touchPosition = controlCamera.ScreenPointToRay(Input.mousePosition).origin;

                hit = Physics2D.Raycast(touchPosition, Vector2.zero);
                // This return exits the whole method, so the drag and release checks are also
                // skipped this frame.
                if (!hit.transform) return;

                _pressedSlot = hit.transform.GetComponent<Slot>();

                _pressedChip = _pressedSlot ? _pressedSlot.GetChip() : null;

                _pressPoint = Input.mousePosition;

                if (_pressedSlot != null && OnPressStartSlot != null) OnPressStartSlot(_pressedSlot);
            }
            // Runs every frame while the button is held. _pressedChip is cleared after one swap,
            // so each drag swaps at most once.
            if (Input.GetMouseButton(0) && _pressedChip != null)
            {
                Vector2 posDelta = Input.mousePosition;
                posDelta -= _pressPoint;

                if (!_lockSwap && posDelta.magnitude > Screen.height * 0.05f)
                {
                    if (Mathf.Abs(posDelta.x) < Mathf.Abs(posDelta.y))
                    {
                        if (posDelta.y > 0)
                        {
                            _pressedChip.Swap(Side.Top);
                            if (OnSwap != null) OnSwap(_pressedSlot, _pressedSlot[Side.Top]);
                        }
                        else
                        {
                            _pressedChip.Swap(Side.Bottom);
                            if (OnSwap != null) OnSwap(_pressedSlot, _pressedSlot[Side.Bottom]);
                        }
                    }
                    else
                    {
                        if (posDelta.x > 0)
                        {
                            _pressedChip.Swap(Side.Right);
                            if (OnSwap != null) OnSwap(_pressedSlot, _pressedSlot[Side.Right]);
                        }
                        else
                        {
                            _pressedChip.Swap(Side.Left);
                            if (OnSwap != null) OnSwap(_pressedSlot, _pressedSlot[Side.Left]);
                        }
                    }

                    _pressedChip = null;
                }
            }
            if (Input.GetMouseButtonUp(0) && _pressedSlot != null)
            {
                Vector2 posDelta = Input.mousePosition;
                posDelta -= _pressPoint;

                // A release within the threshold of the press point is a tap; a farther one only
                // ends the press.
                if (posDelta.magnitude < Screen.height * 0.05f)
                {
                    if (_pressedChip && Time.time - _prevTapTime < tapDelay)
                    {
                        if (Vector2.Distance(_prevTapPoint, _pressPoint) < Screen.height * 0.05f)
                        {
                            SessionAssistant.Instance.EventCount++;
                            Bomb bomb = _pressedChip as Bomb;

                            if (bomb && bomb.ActivatePowerup())
                            {
                                SessionAssistant.Instance.MovesCount--;
                            }
                        }
                    }
                    else if (OnSelectSlot != null && _pressedSlot != null)
                    {
                        OnSelectSlot(_pressedSlot);
                    }

                    // _prevTapPoint changes only on taps, while _prevTapTime below is reset on
                    // every release, drags included.
                    _prevTapPoint = _pressPoint;
                }

                if (OnPressEndSlot != null) OnPressEndSlot(_pressedSlot);

				if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").IsBoosterButtonsShown)
				{
					ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").OnSettingsPressed(false);
                }

                _prevTapTime = Time.time;
                // Clearing both ends the press, so the drag block stays idle until the next button
                // down.
                _pressedSlot = null;
                _pressedChip = null;
            }
        }
    }
}
#endregion
