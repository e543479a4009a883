// Stands in for the Unity engine: Resources (views built from src/Resources/*.txt, blank placeholders for art files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>env UNITY_RESOURCES_PATH, default the Resources folder beside the program.</summary>
        internal static string Root => Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            string file = Path.Combine(Root, path);
            bool view = File.Exists(file + ".txt");
            // Asset types other than textures, Sprite, AudioClip and GameObject are not loaded in
            // this stub: they get null, or the view's GameObject when a view file exists. Unity
            // loads an asset of any type under that path, a TextAsset for one.
            Type kind = type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(GameObject) ? type
                : typeof(Texture).IsAssignableFrom(type) || type == typeof(Object) && !view ? typeof(Texture2D) : view ? typeof(GameObject) : null;
            if (kind == null) return null;
            if (s_Cache.TryGetValue((path, kind), out var cached) && cached) return cached;
            Object o;
            if (kind == typeof(GameObject)) o = view ? ViewBuilder.Build(path) : null;
            else o = ArtFile(file) == null ? null : Placeholder(kind, Path.GetFileName(path));
            if (o != null) s_Cache[(path, kind)] = o;
            return o;
        }

        /// <summary>One per file in the folder (and below), by path order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => typeof(T) == typeof(GameObject) ? f.EndsWith(".txt") : !f.EndsWith(".txt"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.GetRelativePath(Root, Path.ChangeExtension(f, null)).Replace('\\', '/')))
                .Where(x => x != null).ToArray();
        }

        static string ArtFile(string file)
        {
            var dir = Path.GetDirectoryName(file);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault(f => !f.EndsWith(".txt") && Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file)) : null;
        }

        /// <summary>A blank Sprite, Texture2D or AudioClip.</summary>
        internal static Object Placeholder(Type kind, string name)
        {
            if (kind == typeof(Sprite)) return new Sprite { m_Name = name, m_Texture = new Texture2D(100, 100) { m_Name = name } };
            if (kind == typeof(AudioClip)) return new AudioClip { m_Name = name };
            return new Texture2D(100, 100) { m_Name = name };
        }
        internal static bool IsArt(Type t) => t == typeof(Sprite) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(AudioClip);
        internal static Type ArtKind(Type t) => t == typeof(Texture) ? typeof(Texture2D) : t;
    }
}
