// Stand-in for Unity (not the engine): the serializer's rules - which fields are serialized (public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type) - and Instantiate's deep copy of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly HashSet<Type> s_engineTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(object), typeof(ValueType)
        };

        internal static FieldInfo[] Of(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !s_engineTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType, true))
                    {
                        list.Add(f);
                    }
                }
            }
            return s_fields[type] = list.ToArray();
        }

        private static bool IsSerializable(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowList && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowList && IsSerializable(t.GetGenericArguments()[0], false);
            // Any non-generic struct outside the System namespaces counts here, with or without
            // [Serializable], while Unity needs [Serializable] on the game's own structs before it
            // serializes their fields.
            if (t.IsValueType) return !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // Unity never leaves a serialized string, array, list or [Serializable] object null.
        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in Of(obj.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(obj);
                if (value != null)
                {
                    if (!t.IsValueType && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t)) FillNulls(value, depth + 1);
                    continue;
                }
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsList(t)) value = Activator.CreateInstance(t);
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType && depth < MaxDepth)
                {
                    value = New(t);
                    FillNulls(value, depth + 1);
                }
                if (value != null) f.SetValue(obj, value);
            }
        }

        // Copies serialized fields; references to objects in `map` (the copied hierarchy) point at their copies.
        internal static void Copy(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in Of(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            FillNulls(to, depth);
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _:
                    return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map, depth));
                    return newList;
            }
            // A struct of the game's (a [Serializable] one) is copied too: references in it point at the copies.
            Type type = value.GetType();
            if (type.IsValueType && (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" || (type.Namespace ?? "").StartsWith("System"))) return value;
            if (depth >= MaxDepth) return null;
            object result = New(value.GetType());
            Copy(value, result, map, depth + 1);
            return result;
        }
    }

    // Object.Instantiate: a GameObject hierarchy (or a lone asset) copied with its serialized fields.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = (Object)SerializedFields.New(original.GetType());
                map[original] = asset;
                SerializedFields.Copy(original, asset, map);
                asset.name = original.name + "(Clone)";
                if (asset is ScriptableObject)
                {
                    EngineLoop.Send(asset, "Awake");
                    EngineLoop.Send(asset, "OnEnable");
                }
                return asset;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform)) SerializedFields.Copy(c, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy._transform;
            if (position.HasValue)
            {
                t.localPosition = position.Value;
                t.localRotation = rotation.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                t.localPosition = source._transform.position;
                t.localRotation = source._transform.rotation;
                if (parent != null) t.localScale = source._transform.LossyScale;
            }
            if (parent != null) t.SetParent(parent, worldPositionStays || position.HasValue);
            EngineLoop.MakeLive(copy);
            return map[original];
        }

        // The GameObjects, transforms and (still empty) components, outside every scene until made live.
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true, source._transform.GetType());
            map[source] = go;
            map[source._transform] = go._transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = source._activeSelf;
            go._transform.CopyFrom(source._transform);
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                var cc = (Component)SerializedFields.New(c.GetType());
                cc._gameObject = go;
                if (c is Behaviour b) ((Behaviour)cc)._enabled = b._enabled;
                go._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childCopy = CopyTree(child._gameObject, map);
                childCopy._transform._parent = go._transform;
                go._transform._children.Add(childCopy._transform);
            }
            return go;
        }
    }
}
