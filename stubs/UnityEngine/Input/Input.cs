// Stand-in for Unity's UnityEngine.Input (not the engine): holds the pointer, touch, key and axis state that the host
// or a test sets through the stand-in-only setters (mousePosition/touches setters, SetMouseButton, SetKey, SetAxis).
// A press or release counts as "this frame" for the first frame (Time.frameCount) that asks about it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private sealed class ButtonState
        {
            public bool Held, DownPending, UpPending;
            public int DownFrame = -1, UpFrame = -1;
        }

        private static readonly Dictionary<int, ButtonState> _mouse = new Dictionary<int, ButtonState>();
        private static readonly Dictionary<KeyCode, ButtonState> _keys = new Dictionary<KeyCode, ButtonState>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static Touch[] _touches = new Touch[0];

        static Input() => EngineLoop.OnReset += Reset;

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get => (Touch[])_touches.Clone(); set => _touches = value ?? new Touch[0]; }
        public static int touchCount => _touches.Length;
        public static Touch GetTouch(int index) => _touches[index];

        public static void SetMouseButton(int button, bool pressed) => Set(Get(_mouse, button), pressed);
        public static void SetKey(KeyCode key, bool pressed) => Set(Get(_keys, key), pressed);
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        public static bool GetMouseButton(int button) => Get(_mouse, button).Held;
        public static bool GetMouseButtonDown(int button) => IsDown(Get(_mouse, button));
        public static bool GetMouseButtonUp(int button) => IsUp(Get(_mouse, button));
        public static bool GetKey(KeyCode key) => Get(_keys, key).Held;
        public static bool GetKeyDown(KeyCode key) => IsDown(Get(_keys, key));
        /// <summary>
        /// An axis that was never set reads 0 in this stub, where Unity throws ArgumentException
        /// for an axis name not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float v) ? v : 0f;

        private static void Reset()
        {
            _mouse.Clear();
            _keys.Clear();
            _axes.Clear();
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }

        private static ButtonState Get<T>(Dictionary<T, ButtonState> map, T key)
        {
            if (!map.TryGetValue(key, out ButtonState s)) map[key] = s = new ButtonState();
            return s;
        }

        private static void Set(ButtonState s, bool pressed)
        {
            if (s.Held == pressed) return;
            s.Held = pressed;
            if (pressed) s.DownPending = true;
            else s.UpPending = true;
        }

        private static bool IsDown(ButtonState s)
        {
            if (s.DownPending) { s.DownPending = false; s.DownFrame = Time.frameCount; }
            return s.DownFrame == Time.frameCount;
        }

        private static bool IsUp(ButtonState s)
        {
            if (s.UpPending) { s.UpPending = false; s.UpFrame = Time.frameCount; }
            return s.UpFrame == Time.frameCount;
        }
    }
}
