// Stands in for Unity's engine: UnityEngine.Resources and TextAsset, reading the data files under Resources.Root
// (<path>.prefab.json prefab assets, <path>.txt/.json/.bytes text assets, blank placeholders for missing art; a path
// matches a file without regard to case, as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] mBytes = new byte[0];

        TextAsset() { }

        internal TextAsset(byte[] bytes) { mBytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(mBytes); } }

        public byte[] bytes { get { return mBytes; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        static readonly string[] sTextExtensions = { ".txt", ".json", ".bytes" };
        const string cPrefab = ".prefab.json";
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        internal static void Clear() { sCache.Clear(); }

        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        static string sFilesRoot;
        static Dictionary<string, string> sFiles;

        // Unity finds a path without regard to case: the file itself, else the one whose path differs only in case, else null.
        static string Find(string file)
        {
            if (File.Exists(file)) return file;
            if (sFilesRoot != Root)
            {
                sFilesRoot = Root;
                sFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(Root))
                    foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories)) sFiles[f] = f;
            }
            string found;
            return sFiles.TryGetValue(file, out found) ? found : null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string p = Normalize(path);
            string file = Path.Combine(Root, p);
            bool wantsObject = type == typeof(Object);
            bool wantsGo = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string prefab;
            if ((wantsObject || wantsGo) && (prefab = Find(file + cPrefab)) != null)
            {
                GameObject go = (GameObject)Cached(prefab + "|prefab", () => PrefabLoader.Load(prefab, Path.GetFileName(p)));
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in sTextExtensions)
                {
                    string text = Find(file + ext);
                    if (text != null)
                        return Cached(text + "|text", () => new TextAsset(File.ReadAllBytes(text)) { name = Path.GetFileName(p) });
                }
            // Unity's Load returns null for a path with no matching asset; here only a request for
            // Object or an abstract type does, and any other type gets a placeholder.
            if (wantsObject || type.IsAbstract) return null;

            // Missing art is a blank placeholder, one per path.
            string last = Path.GetFileName(p);
            if (wantsGo)
            {
                GameObject go = (GameObject)Cached(p + "|placeholder", () => new GameObject(last, true));
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            return Cached(p + "|" + type.FullName, () => { Object o = (Object)Cloner.New(type); o.name = last; return o; });
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (!sCache.TryGetValue(key, out o) || o == null) sCache[key] = o = make();
            return o;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        // Completes at the start of the next frame.
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            Loop.AtNextFrame(() => { r.mAsset = Load(path, type); r.isDone = true; });
            return r;
        }

        // Every asset under the folder (sub-folders too) that can be loaded as T.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Normalize(path));
            List<T> list = new List<T>();
            if (!Directory.Exists(dir)) return list.ToArray();
            bool text = typeof(T) == typeof(TextAsset);
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                string rel = f.Substring(Root.Length).Replace('\\', '/').Trim('/');
                string asset = null;
                if (rel.EndsWith(cPrefab)) { if (!text) asset = rel.Substring(0, rel.Length - cPrefab.Length); }
                else if (Array.IndexOf(sTextExtensions, Path.GetExtension(rel)) >= 0 && (text || typeof(T) == typeof(Object)))
                    asset = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (asset == null) continue;
                T o = Load(asset, typeof(T)) as T;
                if (o != null && !list.Contains(o)) list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded and the cache keeps every asset; Unity frees assets that nothing
        /// references and finishes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
