// Stands in for the Unity engine: Debug, Time, Application, Screen, PlayerPrefs (kept in a file), JsonUtility (on LitJson), attributes.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("[Error] " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>env UNITY_APP_VERSION, default 1.0.0</summary>
        public static string version => Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0.0";
        /// <summary>
        /// The product name is fixed here, whereas Unity reads it from the player settings.
        /// </summary>
        public static string productName => "Game";
        /// <summary>env UNITY_NETWORK=none: NotReachable</summary>
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("UNITY_NETWORK") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable and default to a fixed 1080 by 1920, whereas Unity's are
        /// read-only and report the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>Kept in Engine.DataPath/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> i = new(); public Dictionary<string, double> f = new(); public Dictionary<string, string> s = new(); }
        internal static string s_Loaded;
        static Store s_Store;
        static string FilePath => Path.Combine(Engine.DataPath, "PlayerPrefs.json");
        static Store Data
        {
            get
            {
                if (s_Loaded != FilePath)
                {
                    s_Loaded = FilePath;
                    s_Store = File.Exists(FilePath) ? JsonMapper.ToObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_Store;
            }
        }
        public static void Save() { Directory.CreateDirectory(Engine.DataPath); File.WriteAllText(FilePath, JsonMapper.ToJson(Data)); }
        public static int GetInt(string key, int defaultValue = 0) => Data.i.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.f.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.s.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Every Set and DeleteKey writes the whole file at once, whereas Unity keeps changes in
        /// memory until Save or quit. Setting a key also drops any value of another type under the
        /// same key.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.i[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.f[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.s[key] = value; Save(); }
        public static bool HasKey(string key) => Data.i.ContainsKey(key) || Data.f.ContainsKey(key) || Data.s.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        static void Remove(string key) { Data.i.Remove(key); Data.f.Remove(key); Data.s.Remove(key); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Both directions go through LitJson's JsonMapper, so which members are written and read
        /// follows LitJson's rules, not those of Unity's serializer.
        /// </summary>
        public static string ToJson(object obj) => JsonMapper.ToJson(obj);
        public static T FromJson<T>(string json) => JsonMapper.ToObject<T>(json);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true)] public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
