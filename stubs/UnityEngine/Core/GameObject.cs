// Stand-in for Unity (not the engine): UnityEngine.GameObject - components, tag, layer, activation with Awake/OnEnable/OnDisable, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal int _scene;

        public GameObject() : this(null) { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components) : this(name, false, components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)))
        {
            EngineLoop.Register(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        // A GameObject outside every scene that gets no messages (a prefab, or a copy being built).
        internal GameObject(string name, bool asset, Type transformType)
        {
            this.name = name ?? "New Game Object";
            _isAsset = true;
            _transform = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform), true);
            _transform._gameObject = this;
            _components.Add(_transform);
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity logs an error and keeps the old layer for values
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        internal int SceneHandle => _transform.root._gameObject._scene;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            // On a destroyed object only the flag changes here, while Unity throws
            // MissingReferenceException.
            if (_isAsset || _destroyed || was == activeInHierarchy) return;
            if (value) OnHierarchyActivated();
            else OnHierarchyDeactivated();
        }

        internal void OnHierarchyActivated()
        {
            foreach (Component c in _components.ToArray())
            {
                if (!activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb._destroyed) EngineLoop.Activate(mb);
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                if (child._gameObject._activeSelf && activeInHierarchy) child._gameObject.OnHierarchyActivated();
            }
        }

        internal void OnHierarchyDeactivated()
        {
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb) EngineLoop.Deactivate(mb);
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                if (child._gameObject._activeSelf) child._gameObject.OnHierarchyDeactivated();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && !t.IsAbstract && !t.ContainsGenericParameters && GetComponent(t) == null) AddComponent(t);
                }
            }
            if (componentType.IsInstanceOfType(_transform)) return _transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            if (c is Transform tr)
            {
                _transform.MoveTo(tr);
                _components[_components.IndexOf(_transform)] = tr;
                _transform = tr;
                return tr;
            }
            _components.Add(c);
            SerializedFields.FillNulls(c);
            if (!_isAsset) EngineLoop.Register(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        // The object it is called on is searched even when inactive; its children only when active (or includeInactive).
        public T GetComponentInChildren<T>(bool includeInactive = false) => _components.OfType<T>().Concat(GetComponentsInChildren<T>(includeInactive)).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go._components.OfType<T>());
            foreach (Transform child in go._transform._children) Collect(child._gameObject, found, includeInactive);
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t._gameObject.activeInHierarchy) found.AddRange(t._gameObject._components.OfType<T>());
            }
            return found.ToArray();
        }

        // An active object by name, or by path when the name holds '/'.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    if (go._transform._parent != null) continue;
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (slash < 0 ? go.name != path : go.name != path.Substring(0, slash)) continue;
                    Transform t = slash < 0 ? go._transform : go._transform.Find(path.Substring(slash + 1));
                    if (t != null && t._gameObject.activeInHierarchy) return t._gameObject;
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag simply gives null here, while Unity throws for a tag the project does
        /// not define.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => EngineLoop.s_objects.FirstOrDefault(go => !go._destroyed && go.tag == tag && go.activeInHierarchy);
    }
}
