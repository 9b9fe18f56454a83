// Plain stand-in for Unity's Resources (stubs/UnityEngine): files under StandIn.ResourcesRoot, placeholder art, JSON prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".xml", ".txt", ".json", ".bytes" };
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Unity's untyped Load: the asset at path whose type is (or derives from) the given type, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = LoadPrefab(path);
                return prefab == null || systemTypeInstance == typeof(GameObject) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                return LoadText(path);
            }
            if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Font))
            {
                // A 1x1 placeholder comes back for any path, even one with no file, whereas
                // Unity's Resources.Load gives null when no asset exists there.
                return Placeholder(path, systemTypeInstance);
            }
            if (systemTypeInstance == typeof(Object))
            {
                return (Object)LoadPrefab(path) ?? LoadText(path);
            }
            // Any other asset type, such as an audio clip or material, always gives null in this
            // stub, whereas Unity loads it.
            return null;
        }

        /// <summary>Every asset of that type under the folder (and its subfolders), in path order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = FullPath(path);
            if (folder == null || !Directory.Exists(folder))
            {
                return Array.Empty<T>();
            }
            string[] extensions = typeof(T) == typeof(TextAsset) ? TextExtensions
                : typeof(T) == typeof(GameObject) ? new[] { ".prefab" } : Array.Empty<string>();
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(StandIn.ResourcesRoot, f).Replace('\\', '/'))
                .Select(f => Load<T>(f.Substring(0, f.Length - Path.GetExtension(f).Length)))
                .Where(a => a != null)
                .ToArray();
        }

        /// <summary>Loaded at once, done on the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));

        public static void UnloadAsset(Object assetToUnload)
        {
            lock (_cache)
            {
                foreach ((string, Type) key in _cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
                {
                    _cache.Remove(key);
                }
            }
        }

        /// <summary>
        /// Nothing is unloaded, unlike in Unity, which frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        internal static void ClearCaches()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
        }

        private static string FullPath(string path) =>
            StandIn.ResourcesRoot == null ? null : Path.Combine(StandIn.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));

        private static TextAsset LoadText(string path)
        {
            string file = TextExtensions.Select(e => FullPath(path) + e).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        private static Object Placeholder(string path, Type type)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue((path, type), out Object asset))
                {
                    string name = path.Substring(path.LastIndexOf('/') + 1);
                    var texture = new Texture2D(1, 1) { name = name };
                    asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f))
                        : type == typeof(Font) ? new Font(name) : texture;
                    asset.name = name;
                    asset._isAsset = texture._isAsset = true;
                    _cache[(path, type)] = asset;
                }
                return asset;
            }
        }

        /// <summary>The prefab asset built from path.prefab (cached per path; never in the scene), or null.</summary>
        private static GameObject LoadPrefab(string path)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue((path, typeof(GameObject)), out Object cached))
                {
                    return (GameObject)cached;
                }
                string file = FullPath(path) + ".prefab";
                if (FullPath(path) == null || !File.Exists(file))
                {
                    return null;
                }
                try
                {
                    return PrefabLoader.Load(file, path, go =>
                    {
                        go._isAsset = true;
                        _cache[(path, typeof(GameObject))] = go;
                    });
                }
                catch
                {
                    _cache.Remove((path, typeof(GameObject)));
                    throw;
                }
            }
        }
    }
}
