// Stand-in for Unity (not the engine): UnityEngine.SceneManagement.SceneManager - the loaded scenes and the active one; loads happen on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;

        private static readonly List<int> s_loaded = new List<int>();
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string> { [DontDestroyOnLoadHandle] = "DontDestroyOnLoad" };
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly List<(int handle, AsyncOperation op)> s_unloads = new List<(int, AsyncOperation)>();
        private static int s_active;
        private static int s_building;
        private static int s_nextHandle;

        /// <summary>
        /// Stand-in only: raised while a scene loads, before sceneLoaded, so that the host creates the scene's
        /// root objects (scenes are not stored). GameObjects created in the handler belong to that scene.
        /// </summary>
        public static event Action<Scene> OnSceneBuilding;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount => s_loaded.Count;

        public static Scene GetActiveScene() => new Scene(s_active);

        public static Scene GetSceneAt(int index) => new Scene(s_loaded[index]);

        /// <summary>
        /// Any name loads here: the queued name becomes a new empty scene that OnSceneBuilding
        /// handlers fill, whereas Unity logs an error and loads nothing for a scene not in the
        /// build settings, and its LoadSceneAsync then returns null.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => s_loads.Add((sceneName, mode, null));

        // progress stops at 0.9 until allowSceneActivation; then the scene loads and isDone turns true.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            s_loads.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            if (s_loaded.Count <= 1)
            {
                Debug.LogError("Unloading the last loaded scene " + scene.name + ", is not supported. Please use SceneManager.LoadScene() to switch to another scene.");
                return null;
            }
            var op = new AsyncOperation();
            s_unloads.Add((scene._handle, op));
            return op;
        }

        internal static string NameOf(int handle) => s_names.TryGetValue(handle, out string name) ? name : null;

        internal static bool IsLoaded(int handle) => s_loaded.Contains(handle) || handle == DontDestroyOnLoadHandle;

        // The scene a new root GameObject joins: the one being built, else the active one (an unnamed one if none is loaded).
        internal static int HandleForNewObject()
        {
            if (s_building != 0) return s_building;
            if (s_active == 0) s_active = Add("");
            return s_active;
        }

        private static int Add(string name)
        {
            int handle = ++s_nextHandle;
            s_names[handle] = name;
            s_loaded.Add(handle);
            return handle;
        }

        // Called by EngineLoop at the start of each frame.
        internal static void Update()
        {
            while (s_loads.Count > 0)
            {
                var (name, mode, op) = s_loads[0];
                if (op != null && op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                    break;
                }
                if (op != null && !op.allowSceneActivation) break;
                s_loads.RemoveAt(0);
                Load(name, mode);
                if (op != null) Finish(op);
            }
            foreach (var (handle, op) in s_unloads.ToArray())
            {
                s_unloads.Remove((handle, op));
                bool wasActive = s_active == handle;
                if (s_loaded.Contains(handle)) Unload(handle);
                if (wasActive && s_loaded.Count > 0)
                {
                    s_active = s_loaded[0];
                    activeSceneChanged?.Invoke(new Scene(handle), new Scene(s_active));
                }
                Finish(op);
            }
        }

        private static void Finish(AsyncOperation op)
        {
            op.progress = 1f;
            op.isDone = true;
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            int old = s_active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in s_loaded.ToArray()) Unload(handle);
            }
            int scene = Add(name);
            if (mode == LoadSceneMode.Single || s_active == 0) s_active = scene;
            s_building = scene;
            try
            {
                OnSceneBuilding?.Invoke(new Scene(scene));
            }
            finally
            {
                s_building = 0;
            }
            if (s_active != old) activeSceneChanged?.Invoke(new Scene(old), new Scene(s_active));
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        // Destroys the scene's root objects (DontDestroyOnLoad ones live in their own scene).
        private static void Unload(int handle)
        {
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (!go._destroyed && go._transform._parent == null && go._scene == handle) EngineLoop.DestroyNow(go);
            }
            s_loaded.Remove(handle);
            if (s_active == handle) s_active = 0;
            sceneUnloaded?.Invoke(new Scene(handle));
        }

        internal static void Reset()
        {
            s_loaded.Clear();
            s_loads.Clear();
            s_unloads.Clear();
            s_active = s_building = 0;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
