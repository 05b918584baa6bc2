// Stand-in for the Unity engine: assets read from the project's own files (data/Resources, folders as asset bundles); a missing one is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        // Unity drops a UTF-8 byte order mark.
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    internal static class Assets
    {
        // What the start puts into a prefab that isn't here (its scripts on the children the code finds), by asset name.
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] imageExtensions = { ".png", ".jpg" };
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt", ".lua", ".tsv", ".ini", ".cfg", ".dat", "" };

        // A file under root by a/b/c path, matched without case, the last part with or without its extension.
        internal static string FindFile(string root, string path)
        {
            if (root == null || !Directory.Exists(root)) return null;
            var parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var dir = root;
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
            if (dir == null || parts.Length == 0) return null;
            var files = Directory.GetFiles(dir);
            var last = parts[parts.Length - 1];
            return files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), last, StringComparison.OrdinalIgnoreCase))
                ?? files.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"))
                        .OrderBy(f => Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0).FirstOrDefault();
        }

        static bool IsText(string file) { return textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()); }
        static bool IsImage(string file) { return imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()); }

        // The asset of the given type from a file (or none): text files give TextAssets, images (.png, .jpg) textures of
        // their size, anything else a blank placeholder.
        internal static Object Load(string file, string name, Type type)
        {
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && IsText(file)))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type.IsAssignableFrom(typeof(Texture2D)) && file != null && IsImage(file))
            {
                var texture = (Texture2D)Placeholder(name, typeof(Texture2D));
                texture.LoadImage(File.ReadAllBytes(file));
                return texture;
            }
            return Placeholder(name, type);
        }

        internal static Object Placeholder(string name, Type type)
        {
            name = Path.GetFileNameWithoutExtension(name.Replace('\\', '/').Split('/').Last());
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true, typeof(RectTransform)) { placeholder = true };
                if (prefabs.TryGetValue(name, out var build)) build(go);
                return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type.IsAbstract || type.IsInterface)
                type = typeof(Object).Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name.Length).FirstOrDefault();
            if (type == null || type == typeof(TextAsset)) return null;
            var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() { cache.Clear(); }
        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        // The same path and type give the same asset until it is unloaded, as Unity does.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + "|" + path.ToLowerInvariant();
            if (!cache.TryGetValue(key, out var asset) || asset == null)
            {
                // A missing file still gives an asset here, since Assets.Load falls back to a
                // placeholder for most types, while Unity's Resources.Load returns null when
                // nothing is at the path.
                asset = Assets.Load(Assets.FindFile(Root, path), path, systemTypeInstance);
                if (asset != null) cache[key] = asset;
            }
            return asset;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            req.finish = () => req.asset = Load(path, type);
            return req;
        }
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray()) cache.Remove(k);
        }
        /// <summary>
        /// Does nothing here, while Unity frees the assets that nothing references anymore.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest() { }
        public Object asset { get; internal set; }
    }

    // A bundle is a folder of the project's files; one that isn't there holds only placeholders.
    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> open = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        string key, folder;

        internal static void Clear() { open.Clear(); }

        static AssetBundle Open(string path)
        {
            var key = path == null ? Guid.NewGuid().ToString() : Path.GetFullPath(path);
            if (open.ContainsKey(key))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var b = new AssetBundle { key = key, folder = path != null && Directory.Exists(path) ? path : null, name = path == null ? "" : Path.GetFileName(path) };
            open[key] = b;
            return b;
        }
        public static AssetBundle LoadFromFile(string path) { return Open(path); }
        /// <summary>
        /// The bytes are ignored: each call opens a new empty bundle with a fresh key, so its loads
        /// give placeholders, while Unity reads the bundle from the bytes.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return Open(null); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var req = new AssetBundleCreateRequest();
            req.finish = () => req.assetBundle = Open(path);
            return req;
        }
        internal static AssetBundle FromUrl(string url) { return Open(Web.LocalPath(url) ?? url); }

        public Object mainAsset { get { return null; } }
        // The bundles beside this one (a manifest bundle lists them): the files of its folder but itself, .meta and .manifest.
        string[] Beside()
        {
            var dir = File.Exists(key) ? Path.GetDirectoryName(key) : null;
            if (dir == null) return new string[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => f != key && !f.EndsWith(".meta") && !f.EndsWith(".manifest"))
                .Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/')).OrderBy(f => f).ToArray();
        }
        string Find(string name)
        {
            return Assets.FindFile(folder, name) ?? (folder == null ? null : Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => string.Equals(Path.GetFileName(f), Path.GetFileName(name), StringComparison.OrdinalIgnoreCase)));
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = name, bundles = Beside() };
            var k = type.FullName + "|" + name.ToLowerInvariant();
            if (!loaded.TryGetValue(k, out var asset) || asset == null)
            {
                asset = Assets.Load(folder == null ? null : Find(name), name, type);
                if (asset != null) loaded[k] = asset;
            }
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var req = new AssetBundleRequest();
            req.finish = () => req.asset = LoadAsset(name, type);
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(key);
            if (unloadAllLoadedObjects) foreach (var a in loaded.Values) DestroyImmediate(a);
            loaded.Clear();
            destroyed = true;
        }
    }

    // Lists the bundles (those beside the manifest's own bundle) and their dependencies (the stand-in's bundles declare none).
    public sealed class AssetBundleManifest : Object
    {
        internal string[] bundles = new string[0];
        public string[] GetAllAssetBundles() { return bundles; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest() { }
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() { }
        public Object asset { get; internal set; }
    }
}
