// Stand-in for Unity's engine core: Resources.Load (text files as TextAsset, host-registered prefabs, blank art/sound placeholders) and TextAsset.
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
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Register(string path, Func<GameObject> build) { prefabs[Norm(path)] = build; cache.Remove("prefab:" + Norm(path)); }
        internal static void Clear() { cache.Clear(); }
        static string Norm(string path) { return path.Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = Norm(path);
            bool wantsGameObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsGameObject && prefabs.ContainsKey(path))
            {
                var prefab = (GameObject)Cached("prefab:" + path, () => EngineHost.BuildPrefab(prefabs[path]));
                if (prefab == null || type == typeof(Object) || type == typeof(GameObject)) return prefab;
                return prefab.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var file = FindFile(path);
                if (file != null) return Cached("text:" + path, () => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            // Any path at all yields a blank Sprite, AudioClip or Texture2D named after its last
            // path segment and cached per path; Unity's Resources.Load returns null when no asset
            // exists at the path.
            if (type == typeof(Sprite)) return Cached("sprite:" + path, () => new Sprite { name = last });
            if (type == typeof(AudioClip)) return Cached("audio:" + path, () => new AudioClip { name = last });
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Cached("texture:" + path, () => new Texture2D { name = last });
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out var o) && o != null) return o;
            return cache[key] = make();
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.EnumerateFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }
    }
}
