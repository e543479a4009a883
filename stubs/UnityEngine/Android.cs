// Stands in for the Unity engine's Android side: AndroidJavaClass/AndroidJavaObject answered by a plain device (AndroidDevice),
// and UnityEngine.Android.Permission. Every call is logged as "[Android] Class.method(args)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The device behind AndroidJavaObject: Settings answer reads by member name, any case (env ANDROID_NAME overrides),
    /// Handlers (keyed by method name, any class) act on calls.</summary>
    public static class AndroidDevice
    {
        public static Dictionary<string, object> Settings = LoadSettings();
        public static Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();

        static Dictionary<string, object> LoadSettings()
        {
            var s = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["osVersion"] = "10", ["brand"] = "generic", ["model"] = "generic", ["GetChannelName"] = "default",
                ["GetAppDevice_id"] = Environment.MachineName, ["GetAppImei_id"] = "", ["GetAppImei1_id"] = "", ["GetAppOaid"] = "",
            };
            foreach (DictionaryEntry e in Environment.GetEnvironmentVariables())
                if (e.Key is string k && k.StartsWith("ANDROID_") && k.Length > 8) s[k.Substring(8)] = e.Value;
            return s;
        }

        internal static T Answer<T>(string cls, string member, object[] args)
        {
            args ??= new object[0];
            Debug.Log($"[Android] {cls}.{member}({string.Join(", ", args.Select(a => a is string ? $"\"{a}\"" : a?.ToString() ?? "null"))})");
            object v;
            // A member with no handler, no setting and no matching single argument gives the
            // type's default here, unlike Unity, which throws an AndroidJavaException for a method
            // or field that does not exist.
            if (Handlers.TryGetValue(member, out var h)) v = h(args);
            else if (Settings.TryGetValue(member, out var s)) v = s;
            else if (args.Length == 1 && args[0] is T) v = args[0];
            else if (typeof(T) == typeof(AndroidJavaObject)) v = new AndroidJavaObject(member);
            else return default;
            if (v == null || v is T) return (T)v;
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_Class;
        /// <summary>
        /// The constructor keeps only the class name and ignores its arguments, so no Java object
        /// is made and no class is checked; Unity builds the object through JNI and throws when the
        /// class or constructor is not found.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
        public void Call(string methodName, params object[] args) => AndroidDevice.Answer<object>(m_Class, methodName, args);
        public T Call<T>(string methodName, params object[] args) => AndroidDevice.Answer<T>(m_Class, methodName, args);
        public void CallStatic(string methodName, params object[] args) => AndroidDevice.Answer<object>(m_Class, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => AndroidDevice.Answer<T>(m_Class, methodName, args);
        /// <summary>
        /// Fields are read from the same settings and handlers as methods of that name, so a field
        /// and a method with one name answer alike; in Unity they are separate Java members.
        /// </summary>
        public T Get<T>(string fieldName) => AndroidDevice.Answer<T>(m_Class, fieldName, null);
        public T GetStatic<T>(string fieldName) => AndroidDevice.Answer<T>(m_Class, fieldName, null);
        /// <summary>
        /// Dispose does nothing here; Unity's releases the Java reference the object holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Android
{
    /// <summary>Requests are granted (as if the player taps allow) unless a "RequestUserPermission" handler answers false.</summary>
    public struct Permission
    {
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        static readonly HashSet<string> s_Granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) =>
            AndroidDevice.Handlers.ContainsKey("HasUserAuthorizedPermission")
                ? AndroidDevice.Answer<bool>("Permission", "HasUserAuthorizedPermission", new object[] { permission })
                : s_Granted.Contains(permission);

        public static void RequestUserPermission(string permission)
        {
            var handled = AndroidDevice.Handlers.ContainsKey("RequestUserPermission");
            var grant = AndroidDevice.Answer<object>("Permission", "RequestUserPermission", new object[] { permission });
            // A request is settled during the call, so HasUserAuthorizedPermission is true right
            // after it; in Unity the system dialog answers later and the call returns before the
            // player chooses.
            if (!handled || grant is bool b && b) s_Granted.Add(permission);
        }
    }
}
