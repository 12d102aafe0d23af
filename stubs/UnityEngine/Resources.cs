// Stands in for Unity's Resources and assets: text assets and prefab-format files under EngineHost.ResourcesRoot, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Texture mainTexture { get; set; }
        public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public float GetFloat(string name) { float f; floats.TryGetValue(name, out f); return f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() { cache.Clear(); }

        public static Object Load(string path) { return Load<Object>(path); }

        // Templates loaded here are not live: their components get no messages until they are instantiated.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object o;
            if (!cache.TryGetValue(key, out o)) cache[key] = o = Find(path, typeof(T));
            return o as T;
        }

        static Object Find(string path, Type type)
        {
            string file = Path.Combine(EngineHost.ResourcesRoot, path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".xml", ".txt" })
                    if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                if (File.Exists(file + ".prefab")) return Runtime.Build(File.ReadAllText(file + ".prefab"), false);
                // A prefab with no file gives a new empty GameObject here, where Unity's
                // Resources.Load returns null when nothing is found.
                if (type == typeof(GameObject)) return new GameObject(Path.GetFileName(path), false, true, true);
            }
            // Any other missing asset type, unless abstract, gets a blank instance named by its
            // path, where Unity returns null.
            if (type != typeof(Object) && type != typeof(TextAsset) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                return Runtime.Placeholder(type, path);
            return null;
        }
    }
}
