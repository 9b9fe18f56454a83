// Plain stand-in for Unity's prefab assets (stubs/UnityEngine): builds a prefab from a plain JSON file under src/Resources.
//
// Format of <Resources path>.prefab (comments and trailing commas are allowed):
// { "name": "Root", "active": true,                 // active defaults to true; "tag": "Entrance" sets the tag
//   "components": [                                 // Transform is implicit; list RectTransform to get one
//     { "type": "UnityEngine.RectTransform" },
//     { "type": "Assets.Scripts.Components.NavigationHelpers.ViewComponent",   // full or unique short name
//       "enabled": true,
//       "fields": {
//         "FocusOnStart": true,                     // primitive -> converted to the member type (enum by name)
//         "Title": { "ref": "Panel/Title" },        // object inside this prefab, by path from the root
//                                                   //   ("" = root); for a Component-typed member the
//                                                   //   component of that type on that object
//         "AnswerPrefab": { "ref": "Answer" },
//         "Icon": { "resource": "icons/foo" },      // Resources.Load of the member's type
//         "Items": [ {"ref": "A"}, {"ref": "B"} ],  // arrays / List<T>
//         "Nav": { "mode": "Explicit" },            // any other object: a [Serializable] class or struct, member-wise
//         "OnCancel": [ { "target": "", "method": "Close" },                // UnityEvent persistent listeners:
//                       { "target": "Panel", "method": "SetActive", "arg": false } ]  // method looked up on the
//                                                   //   target GameObject's components (or GameObject itself)
//       } } ],
//   "children": [ { "name": "Panel", ... } ] }
// Members are fields or settable properties (public or not) of the component type or its bases.
// Color is [r,g,b,a] or [r,g,b]; Vector2/3 are [x,y(,z)]; Rect is [x,y,width,height].
// An unknown type or member throws, naming the prefab path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>Builds the prefab; 'cache' receives the root before fields are set so prefabs may refer to each other.</summary>
        internal static GameObject Load(string file, string path, Action<GameObject> cache)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options);
                var pending = new List<(Component, JsonElement)>();
                using (StandIn.BuildAssets())
                {
                    GameObject root = Build(doc.RootElement, null, pending);
                    cache(root);
                    foreach ((Component component, JsonElement fields) in pending)
                    {
                        foreach (JsonProperty field in fields.EnumerateObject())
                        {
                            SetMember(component, field.Name, field.Value, root);
                        }
                    }
                    return root;
                }
            }
            catch (Exception e) when (!(e is InvalidDataException))
            {
                throw new InvalidDataException($"Prefab '{path}': {e.Message}", e);
            }
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            go._activeSelf = !e.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
            go.tag = e.TryGetProperty("tag", out JsonElement tag) ? tag.GetString() : go.tag;
            go.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = ResolveType(c.GetProperty("type").GetString());
                    // A component type listed twice on one object configures the same component
                    // again rather than adding a second one, whereas a Unity prefab can hold
                    // several components of one type.
                    Component component = go._components.FirstOrDefault(x => x.GetType() == type) ?? go.AddComponent(type);
                    // Unity's serializer never leaves a serialised event of a prefab null.
                    foreach (FieldInfo f in Cloner.SerializedFields(type).Where(f => typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(component) == null))
                    {
                        f.SetValue(component, Cloner.New(f.FieldType));
                    }
                    if (c.TryGetProperty("enabled", out JsonElement enabled) && component is Behaviour b)
                    {
                        b._enabled = enabled.GetBoolean();
                    }
                    if (c.TryGetProperty("fields", out JsonElement fields))
                    {
                        pending.Add((component, fields));
                    }
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, go.transform, pending);
                }
            }
            return go;
        }

        private static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            Type memberType = null;
            Func<object> get = null;
            Action<object> set = null;
            for (Type t = target.GetType(); t != null && memberType == null; t = t.BaseType)
            {
                if (t.GetField(name, Members) is FieldInfo f)
                {
                    (memberType, get, set) = (f.FieldType, () => f.GetValue(target), v => f.SetValue(target, v));
                }
                else if (t.GetProperty(name, Members) is PropertyInfo p && p.CanWrite)
                {
                    (memberType, get, set) = (p.PropertyType, () => p.GetValue(target), v => p.SetValue(target, v));
                }
            }
            if (memberType == null)
            {
                throw new InvalidDataException($"{target.GetType().FullName} has no field or settable property '{name}'");
            }
            if (typeof(UnityEventBase).IsAssignableFrom(memberType))
            {
                var unityEvent = (UnityEventBase)get();
                if (unityEvent == null)
                {
                    unityEvent = (UnityEventBase)Cloner.New(memberType);
                    set(unityEvent);
                }
                foreach (JsonElement listener in value.EnumerateArray())
                {
                    AddListener(unityEvent, listener, root);
                }
                return;
            }
            set(Convert(value, memberType, root));
        }

        private static void AddListener(UnityEventBase unityEvent, JsonElement listener, GameObject root)
        {
            GameObject go = Find(root, listener.GetProperty("target").GetString());
            string method = listener.GetProperty("method").GetString();
            bool hasArg = listener.TryGetProperty("arg", out JsonElement arg);
            foreach (Object target in go._components.Cast<Object>().Append(go))
            {
                MethodInfo m = UnityEventBase.FindMethod(target.GetType(), method, hasArg ? 1 : 0)
                    ?? (hasArg ? null : UnityEventBase.FindMethod(target.GetType(), method, 1));
                if (m != null)
                {
                    object argument = hasArg ? Convert(arg, m.GetParameters()[0].ParameterType, root) : null;
                    unityEvent.AddPersistentListener(target, method, hasArg, argument);
                    return;
                }
            }
            throw new InvalidDataException($"no component of '{go.name}' has a method '{method}'");
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out JsonElement path))
            {
                GameObject go = Find(root, path.GetString());
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    return go;
                }
                // A Component-typed reference resolves through GetComponent, so it always names
                // the first component of that type on the object, whereas a Unity prefab refers to
                // one specific component.
                return go.GetComponent(type) ?? throw new InvalidDataException($"'{path.GetString()}' has no {type.Name}");
            }
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("resource", out JsonElement resource))
            {
                return Resources.Load(resource.GetString(), type) ?? throw new InvalidDataException($"no {type.Name} resource '{resource.GetString()}'");
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] f = v.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.Number).Select(x => x.GetSingle()).ToArray();
                if (type == typeof(Vector2))
                {
                    return new Vector2(f[0], f[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                }
                if (type == typeof(Color))
                {
                    return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
                }
                if (type == typeof(Rect))
                {
                    return new Rect(f[0], f[1], f[2], f[3]);
                }
                Type element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
                    : throw new InvalidDataException($"an array cannot be a {type.Name}");
                object[] items = v.EnumerateArray().Select(x => Convert(x, element, root)).ToArray();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Length);
                    Array.Copy(items, array, items.Length);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object obj = Cloner.New(type);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    SetMember(obj, p.Name, p.Value, root);
                }
                return obj;
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            object raw = v.ValueKind switch
            {
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Number => v.GetDouble(),
                _ => v.GetString()
            };
            return System.Convert.ChangeType(raw, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        private static GameObject Find(GameObject root, string path) =>
            path == "" ? root : root.transform.Find(path)?.gameObject ?? throw new InvalidDataException($"no object '{path}' in the prefab");

        /// <summary>A component type by full name, or by short name when only one component type has it.</summary>
        private static Type ResolveType(string name)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (IOException)
                {
                }
                Type[] matches = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a =>
                    {
                        try
                        {
                            return a.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(t => t != null).ToArray();
                        }
                    })
                    .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    .Where(t => t.FullName == name || t.FullName.Replace('+', '.') == name || t.Name == name)
                    .ToArray();
                Type type = matches.FirstOrDefault(t => t.FullName == name) ?? (matches.Length == 1 ? matches[0]
                    : throw new InvalidDataException(matches.Length == 0 ? $"unknown component type '{name}'" : $"component type name '{name}' is ambiguous"));
                _types[name] = type;
                return type;
            }
        }
    }
}
