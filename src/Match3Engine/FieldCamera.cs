/*
 * Frames a match-3 board with an orthographic camera and slides the board's slot container in and
 * out. ShowField and HideField each stop the other's coroutine, then start a routine that moves
 * the slot folder toward the origin or ten units above it, setting the shared flags IsFieldShown,
 * IsFieldHided and _isfieldMoving. ShowField sets the camera size from the board dimensions,
 * screen aspect and safe area before the slide. HideField's routine restores the size read in Init
 * once its slide ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class FieldCamera : MonoSingleton<FieldCamera>
    {
        public float FitWidthScale = 0.85f;
        public float FitHeightScale = 1;
        public float SlotSize = 0.45f;
        public float MinFOV = 2;
        public float MaxFOV = 5;
        private float defaultFOV = 2f;

        public float ShineDelay = 15;

        private float _safeAreaMultiplier;

        private Coroutine _hideRoutine = null;
        private Coroutine _showRoutine = null;

        private Camera cam;

        private bool _isfieldMoving;

        public Animation ShineLine;
        private float _lastShineTime;

        public bool IsFieldShown { get; private set; }
        public bool IsFieldHided { get; private set; }

        public bool IsFieldMoving() => _isfieldMoving;

        public static Vector3 ScreenToWorldPoint(Vector3 point) => Instance.camera.ScreenToWorldPoint(point);

        public static Vector3 WorldToScreenPoint(Vector3 point) => Instance.camera.WorldToScreenPoint(point);

        /// <summary>
        /// Pixel length of one world unit on screen, divided by 100.
        /// </summary>
        public static float GetFieldScale() => (WorldToScreenPoint(Vector2.right) - WorldToScreenPoint(Vector2.zero)).magnitude / 100f;

        public Camera camera
        {
            get
            {
                if (cam == null) cam = GetComponent<Camera>();
                return cam;
            }
        }

        private float _fieldSize
        {
            get
            {
                // Aspect correction; for example, a 1080x1920 screen with the default scales gives
                // 1920 / 918 ≈ 2.09.
                var fieldHeightBoardDiff = FitHeightScale * Screen.height / (FitWidthScale * Screen.width);
                var fieldSizeByWidth = FieldAssistant.Instance.FieldWidth * SlotSize * fieldHeightBoardDiff;
                var fieldSizeByHeight = FieldAssistant.Instance.FieldHeight * SlotSize;
                // The larger need wins; for example, width 8, height 9 and slot 0.45 give 8 × 0.45
                // × 2.09 ≈ 7.53 against 4.05, so 7.53, which the clamp then cuts to MaxFOV 5.
                var neededOrthographicSize = fieldSizeByWidth > fieldSizeByHeight ? fieldSizeByWidth : fieldSizeByHeight;
                return Mathf.Clamp(neededOrthographicSize, MinFOV, MaxFOV);
            }
        }

        protected override void Init()
        {
            IsFieldHided = true;
            cam = GetComponent<Camera>();

            defaultFOV = cam.orthographicSize;
            // Greater than 1 when the safe area is narrower than the screen; SetSize uses the same
            // ratio.
            _safeAreaMultiplier = Screen.width / Screen.safeArea.width;
        }

        private void Update()
        {
            if (IsFieldShown)
            {
                if (Time.time - _lastShineTime > ShineDelay)
                {
                    Shine();
                    _lastShineTime = Time.time;
                }
            }
            else _lastShineTime = Time.time;
        }

        public void Shine()
        {
            if (ShineLine && !ShineLine.isPlaying) ShineLine.Play();
        }

        public void ShowField(System.Action onComplete = null)
        {
            // Already shown, so the callback fires at once with no animation.
            if (IsFieldShown && !IsFieldHided)
            {
                onComplete?.Invoke();
                return;
            }

            // Stopping the hide routine keeps two coroutines from moving the board at the same
            // time.
            if (_hideRoutine != null)
            {
                StopCoroutine(_hideRoutine);
                _hideRoutine = null;
            }

            SetSize();
            _isfieldMoving = true;
            _showRoutine = StartCoroutine(ShowFieldRoutine(onComplete));
        }

        public void HideField(System.Action onComplete = null)
        {
            if (IsFieldHided && !IsFieldShown)
            {
                onComplete?.Invoke();
                return;
            }

            if (_showRoutine != null)
            {
                StopCoroutine(_showRoutine);
                _showRoutine = null;
            }

            _isfieldMoving = true;

            _hideRoutine = StartCoroutine(HideFieldRoutine(onComplete));
        }

        public IEnumerator ShowFieldRoutine(System.Action onComplete = null)
        {
            _isfieldMoving = true;
            IsFieldHided = false;
            
            float t = 0f;
            var fieldTr = !FieldAssistant.Instance.slotFolder ? null : FieldAssistant.Instance.slotFolder.transform;
            var endPos = Vector3.zero;
            while (t < 1f)
            {
                // The step factor is 0.55 minus the distance of t from 0.5, which is 0.05 at the
                // start and 0.55 at the midpoint, so the motion eases in and out.
                t += (-Mathf.Abs(0.5f - t) + 0.55f) * Time.deltaTime * 6f;
                // Lerp starts from the current position, so progress compounds each frame, and the
                // last pass with t at or above 1 lands exactly on endPos.
                if (fieldTr != null) fieldTr.position = Vector3.Lerp(fieldTr.position, endPos, t);
                yield return 0;
            }

            IsFieldShown = true;
            _showRoutine = null;
            _isfieldMoving = false;
            
            // Clears booster selections, but only when a GameController exists.
            if (GameController.HasInstance) GameController.Instance.ClearSelectedBoosters();
            
            onComplete?.Invoke();
        }

        public IEnumerator HideFieldRoutine(System.Action onComplete = null)
        {
            _isfieldMoving = true;
            IsFieldShown = false;
            
            float t = 0f;
            var fieldTr = !FieldAssistant.Instance.slotFolder ? null : FieldAssistant.Instance.slotFolder.transform;
            var endPos = new Vector3(0, 10, 0);
            while (t < 1f)
            {
                // Unscaled time at half the show rate lets hiding finish even when Time.timeScale
                // is zero.
                t += (-Mathf.Abs(0.5f - t) + 0.55f) * Time.unscaledDeltaTime * 3f;
                if (fieldTr != null) fieldTr.position = Vector3.Lerp(fieldTr.position, endPos, t);
                yield return 0;
            }

            IsFieldHided = true;
            _hideRoutine = null;
            _isfieldMoving = false;

            // Returns to the starting size read in Init, kept within the FOV limits.
            cam.orthographicSize = Mathf.Clamp(defaultFOV, MinFOV, MaxFOV);
            onComplete?.Invoke();
        }

        public void SetSize()
        {
            // Enlarges the size by the screen-to-safe-area width ratio; for example, 1080 / 1000
            // gives 1.08 times the fitted size.
            if (_safeAreaMultiplier != 0) cam.orthographicSize = _fieldSize * Screen.width / Screen.safeArea.width;
            else
                cam.orthographicSize = _fieldSize;
        }
    }
}
