// Stand-in for Unity (not the engine): UnityEngine.Resources - loads from the Resources folder beside the build.
// Name.prefab.json: {"name","active","components":[{"type","fields"}],"children":[...]} (a "Transform"/"RectTransform" entry sets its properties);
// Name.json: a ScriptableObject's serialized fields ("m_Script" may name its class); any other file: a TextAsset; art types: a blank placeholder with the name.
// In fields, an object reference is a Resources path ("UI/Icon") or, inside a prefab, {"path":"Child/Sub","type":"X"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        private static readonly SerializedFieldsResolver s_resolver = new SerializedFieldsResolver();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// Nothing is unloaded, and the operation is finished at once, while Unity frees the assets
        /// no longer referenced and completes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static Object Load(string path, Type type)
        {
            if (s_loaded.TryGetValue((path, type), out Object cached) && cached != null) return cached;
            Object result = LoadNew(path, type);
            if (result != null) s_loaded[(path, type)] = result;
            return result;
        }

        private static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type != typeof(GameObject)) return ((GameObject)Load(path, typeof(GameObject)))?.GetComponent(type);
                string prefab = file + ".prefab.json";
                // Unity's Resources paths are case-insensitive.
                if (!File.Exists(prefab) && Directory.Exists(Path.GetDirectoryName(prefab)))
                    prefab = Directory.EnumerateFiles(Path.GetDirectoryName(prefab)).FirstOrDefault(f => string.Equals(Path.GetFileName(f), Path.GetFileName(prefab), StringComparison.OrdinalIgnoreCase)) ?? prefab;
                return File.Exists(prefab) ? Prefab(JObject.Parse(File.ReadAllText(prefab))) : null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json")) return null;
                JObject json = JObject.Parse(File.ReadAllText(file + ".json"));
                // The asset may name its own class, as a .asset's m_Script does (needed when asked for by a base type).
                type = FindType((string)json["m_Script"], type) ?? type;
                if (type.IsAbstract) return null;
                var so = (ScriptableObject)SerializedFields.New(type);
                so.name = name;
                Fill(so, json, null);
                EngineLoop.Send(so, "Awake");
                EngineLoop.Send(so, "OnEnable");
                return so;
            }
            if (type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(file);
                string found = Directory.Exists(dir)
                    ? Directory.EnumerateFiles(dir, name + "*").FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name)
                    : null;
                return found == null ? null : new TextAsset(File.ReadAllBytes(found)) { name = name };
            }
            // No file is checked for on this path, so any concrete type other than Object comes
            // back as a new blank object with the path's last name, and it is cached like a real
            // load; Unity gives null when the path holds no asset.
            if (type.IsAbstract || type == typeof(Object)) return null;
            var art = (Object)SerializedFields.New(type);
            art.name = name;
            return art;
        }

        // Builds the prefab (outside every scene), then fills the fields so references inside it resolve.
        private static GameObject Prefab(JObject json)
        {
            var fills = new List<(Object target, JObject fields)>();
            GameObject root = Build(json, null, fills);
            foreach (var (target, fields) in fills) Fill(target, fields, root);
            return root;
        }

        private static GameObject Build(JObject json, Transform parent, List<(Object, JObject)> fills)
        {
            var components = (json["components"] as JArray ?? new JArray()).Cast<JObject>().ToList();
            Type transformType = components.Select(c => FindType((string)c["type"])).FirstOrDefault(t => t != null && typeof(Transform).IsAssignableFrom(t));
            var go = new GameObject((string)json["name"], true, transformType);
            go._activeSelf = (bool?)json["active"] ?? true;
            if (parent != null) go._transform.SetParent(parent, false);
            foreach (JObject c in components)
            {
                Type t = FindType((string)c["type"]) ?? throw new InvalidDataException("Unknown component type " + c["type"] + " in prefab " + go.name);
                Component component = typeof(Transform).IsAssignableFrom(t) ? go._transform : go.AddComponent(t);
                if (c["fields"] is JObject fields) fills.Add((component, fields));
            }
            foreach (JObject child in (json["children"] as JArray ?? new JArray()).Cast<JObject>()) Build(child, go._transform, fills);
            return go;
        }

        private static void Fill(Object target, JObject fields, GameObject prefabRoot)
        {
            var serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = s_resolver,
                Converters = { new ReferenceConverter(prefabRoot) }
            });
            if (target is Transform transform)
            {
                foreach (JProperty p in fields.Properties())
                {
                    PropertyInfo prop = transform.GetType().GetProperty(p.Name) ?? throw new InvalidDataException("No property " + p.Name + " on " + transform.GetType().Name);
                    prop.SetValue(transform, p.Value.ToObject(prop.PropertyType, serializer));
                }
                return;
            }
            using (JsonReader reader = fields.CreateReader()) serializer.Populate(reader, target);
            SerializedFields.FillNulls(target);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        // A component type (or other baseType) by name or full name, from any loaded assembly.
        private static Type FindType(string name, Type baseType = null)
        {
            if (name == null) return null;
            baseType = baseType ?? typeof(Component);
            if (s_types.TryGetValue(baseType.Name + ":" + name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                })
                .Where(x => baseType.IsAssignableFrom(x) && !x.IsAbstract)
                .FirstOrDefault(x => x.FullName == name || x.Name == name);
            return s_types[baseType.Name + ":" + name] = t;
        }

        internal static void Reset() => s_loaded.Clear();

        // JSON members are the serialized fields, as JsonUtility and the inspector see them.
        private sealed class SerializedFieldsResolver : DefaultContractResolver
        {
            // A component that is also a collection (Animation) is filled by its fields all the same.
            protected override JsonContract CreateContract(Type objectType) =>
                typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SerializedFields.Of(objectType).GroupBy(f => f.Name).Select(g => (MemberInfo)g.First()).ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        private sealed class ReferenceConverter : JsonConverter
        {
            private readonly GameObject _prefabRoot;

            public ReferenceConverter(GameObject prefabRoot) => _prefabRoot = prefabRoot;

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null) return null;
                if (token.Type == JTokenType.String) return Load((string)token, objectType);
                string path = (string)token["path"];
                Transform t = string.IsNullOrEmpty(path) ? _prefabRoot?._transform : _prefabRoot?._transform.Find(path);
                if (t == null) return null;
                Type type = FindType((string)token["type"]) ?? objectType;
                return type == typeof(GameObject) || (string)token["type"] == "GameObject" ? t._gameObject : t._gameObject.GetComponent(type);
            }
        }
    }
}
