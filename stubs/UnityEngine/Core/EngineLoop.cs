// Stand-in for Unity (not the engine): EngineLoop, stand-in only (no Unity counterpart) - the player loop the host and tests drive: frames, messages by name, coroutines, Invoke, delayed Destroy, Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float DefaultStep = 1f / 30f;

        // Raised at the end of Reset, for the other stand-ins to clear their own statics.
        public static event Action OnReset;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float at)> s_destroyQueue = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour owner, string method, float at, int frame)> s_invokes = new List<(MonoBehaviour, string, float, int)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static float s_fixedTime;

        // One frame: scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, destroys.
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            SceneManager.Update();
            RunStarts();
            float dt = Time.deltaTime;
            s_fixedTime += Math.Min(dt, 1f / 3f);
            // Each fixed step here sends only FixedUpdate, while Unity's loop also steps physics
            // there and sends trigger and collision messages.
            while (s_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
            }
            Time.deltaTime = dt;
            SendToStarted("Update");
            var invokes = s_invokes.FindAll(i => i.frame < Time.frameCount && Time.time >= i.at);
            s_invokes.RemoveAll(i => invokes.Contains(i));
            foreach (var i in invokes)
            {
                if (!i.owner._destroyed) Send(i.owner, i.method);
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.ReadyAfterUpdate) c.Resume();
            }
            SendToStarted("LateUpdate");
            // Nothing is rendered before these resume, while Unity resumes end-of-frame coroutines
            // only after every camera and GUI has rendered.
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.WaitsForEndOfFrame) c.Resume();
            }
            var due = s_destroyQueue.FindAll(d => Time.time >= d.at);
            s_destroyQueue.RemoveAll(d => Time.time >= d.at);
            foreach (var d in due) DestroyNow(d.obj);
        }

        public static void Run(int frames, float seconds = DefaultStep)
        {
            for (int i = 0; i < frames; i++) Step(seconds);
        }

        // Destroys every object (OnDisable/OnDestroy are sent) and clears scenes, Time, PlayerPrefs in memory, loaded resources and events.
        public static void Reset()
        {
            for (int pass = 0; pass < 5 && s_objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go._destroyed && go._transform._parent == null) DestroyNow(go);
                }
            }
            foreach (GameObject go in s_objects)
            {
                go._destroyed = true;
                go._components.ForEach(c => c._destroyed = true);
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_startQueue.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            s_fixedTime = 0f;
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.Reset();
            OnReset?.Invoke();
        }

        public static void ApplicationPause(bool paused) => SendToEnabled("OnApplicationPause", paused);

        public static void ApplicationFocus(bool hasFocus) => SendToEnabled("OnApplicationFocus", hasFocus);

        // OnApplicationQuit to every enabled behaviour, then PlayerPrefs are written as Unity does on quit.
        public static void ApplicationQuit()
        {
            SendToEnabled("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        private static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb._startQueued = false;
                    if (mb._destroyed || mb._started || !mb._onEnabled) continue;
                    mb._started = true;
                    if (Send(mb, "Start") is IEnumerator routine && !mb._destroyed && mb._gameObject.activeInHierarchy) mb.StartCoroutine(routine);
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb._started && mb._onEnabled && !mb._destroyed) Send(mb, message);
            }
        }

        private static void SendToEnabled(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb._onEnabled && !mb._destroyed) Send(mb, message, args);
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_messages.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argCount);
            }
            return s_messages[key] = m;
        }

        // Calls a message by name, private ones too; an exception is logged, as Unity does, and the frame goes on.
        internal static object Send(Object target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Register(GameObject go)
        {
            go._isAsset = false;
            go._scene = SceneManager.HandleForNewObject();
            s_objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            s_behaviours.Add(mb);
            if (c._gameObject.activeInHierarchy) Activate(mb);
        }

        // A built copy or prefab instance joins the scene: registered, then Awake/OnEnable if active.
        internal static void MakeLive(GameObject root)
        {
            void Add(GameObject go)
            {
                go._isAsset = false;
                s_objects.Add(go);
                foreach (Component c in go._components)
                {
                    if (c is MonoBehaviour mb) s_behaviours.Add(mb);
                }
                foreach (Transform child in go._transform._children) Add(child._gameObject);
            }
            Add(root);
            if (root._transform._parent == null) root._scene = SceneManager.HandleForNewObject();
            if (root.activeInHierarchy) root.OnHierarchyActivated();
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb._destroyed || !mb._enabled || mb._onEnabled || !mb._gameObject.activeInHierarchy) return;
            mb._onEnabled = true;
            Send(mb, "OnEnable");
            if (mb._started || mb._startQueued) return;
            mb._startQueued = true;
            s_startQueue.Add(mb);
        }

        // OnDisable; a deactivated GameObject also stops the coroutines (disabling a behaviour does not).
        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines = true)
        {
            if (stopCoroutines) mb.StopAllCoroutines();
            if (!mb._onEnabled) return;
            mb._onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            if (FindMessage(mb.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_invokes.Add((mb, method, Time.time + time, Time.frameCount));
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (!go._isAsset && go.activeInHierarchy) go.OnHierarchyDeactivated();
                    DestroyTree(go);
                    go._transform._parent?._children.Remove(go._transform);
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c._gameObject._components.Remove(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go._transform._children.ToArray()) DestroyTree(child._gameObject);
            go._destroyed = true;
            s_objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                s_invokes.RemoveAll(i => i.owner == mb);
                if (mb._awoken && !mb._gameObject._isAsset) Send(mb, "OnDestroy");
                s_behaviours.Remove(mb);
            }
            c._destroyed = true;
        }
    }
}
