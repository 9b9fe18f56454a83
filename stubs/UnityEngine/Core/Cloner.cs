// Plain stand-in for Unity's Instantiate (stubs/UnityEngine): deep clone of a hierarchy, copying the Unity-serialisable fields.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go:
                    return CloneTree(go, parent, worldPositionStays, map);
                case Component component:
                    CloneTree(component.gameObject, parent, worldPositionStays, map);
                    return map[component];
                case ScriptableObject so:
                    ScriptableObject copy = ScriptableObject.CreateInstance(so.GetType());
                    CopyFields(so, copy, so.GetType(), map, 0);
                    copy.name = so.name + "(Clone)";
                    return copy;
                default:
                    Object asset = original.CloneAsset();
                    asset.name = original.name + "(Clone)";
                    return asset;
            }
        }

        /// <summary>Builds the copy out of the scene, copies fields, parents it, then lets it join the scene (Awake/OnEnable).</summary>
        private static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays, Dictionary<Object, Object> map)
        {
            GameObject root;
            using (StandIn.BuildAssets())
            {
                root = CloneStructure(original, map);
            }
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, pair.Value, source.GetType(), map, 0);
                    if (source is Behaviour b)
                    {
                        ((Behaviour)pair.Value)._enabled = b._enabled;
                    }
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            foreach (GameObject go in root.Walk(true))
            {
                go._inScene = true;
                StandIn.AddSceneObject(go);
            }
            if (root.activeInHierarchy)
            {
                root.Activate();
            }
            return root;
        }

        private static GameObject CloneStructure(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go._activeSelf = source._activeSelf;
            map[source] = go;
            if (source.transform is RectTransform)
            {
                go.AddComponent(typeof(RectTransform), false);
            }
            go.transform.CopyFrom(source.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform._children)
            {
                Transform copy = CloneStructure(child._go, map).transform;
                copy._parent = go.transform;
                go.transform._children.Add(copy);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        /// <summary>Public or [SerializeField] instance fields of a serialisable type, up to UnityEngine's own base classes.</summary>
        internal static FieldInfo[] SerializedFields(Type type) =>
            _fields.GetOrAdd(type, t =>
            {
                var list = new List<FieldInfo>();
                for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                    && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                return list.ToArray();
            });

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Arrays and lists whose elements are themselves arrays or lists pass this check
                // here. Unity's serializer skips such nested collections, so fields that Unity
                // would leave at their default are still copied by this stub.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace?.StartsWith("System", StringComparison.Ordinal) != true)
                && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace?.StartsWith("UnityEngine", StringComparison.Ordinal) == true);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null value stays null in the copy. For a field of a plain [Serializable]
                // class, Unity's serializer writes a new default instance instead, so such a field
                // is not null in a Unity clone.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    var copy = (UnityEventBase)New(e.GetType());
                    foreach (UnityEventBase.PersistentCall call in e._persistent)
                    {
                        copy.AddPersistentListener((Object)CopyValue(call.Target, map, depth), call.Method, call.HasArgument, call.Argument);
                    }
                    return copy;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)New(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map, depth + 1));
                    }
                    return newList;
            }
            Type type = value.GetType();
            // Beyond a nesting depth of 10, the original object is returned, so the clone shares
            // it with the source. Unity stops serialising at that depth and does not share it.
            if (type.IsPrimitive || type.IsEnum || depth > 10)
            {
                return value;
            }
            if (type.IsValueType)
            {
                // 'value' is a fresh box: remap the references it holds in place.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.FieldType.IsPrimitive)
                    {
                        f.SetValue(value, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return value;
            }
            if (!IsSerializable(type))
            {
                return value;
            }
            object clone = New(type);
            CopyFields(value, clone, type, map, depth + 1);
            return clone;
        }

        internal static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
