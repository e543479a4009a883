// Stands in for the Unity engine: the player loop (frames, Awake/Start/Update, end-of-frame destroys, scene loads),
// the SynchronizationContext Unity installs, and SceneManager. Engine is the host API for the Player, tests and other stand-ins.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by build index.</summary>
        public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>Per-frame work of other stand-ins (after Update, coroutines and posts).</summary>
        public static event Action OnFrame;
        /// <summary>PlayerPrefs' folder and Application.persistentDataPath (env UNITY_DATA_PATH).</summary>
        public static string DataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        internal static int s_ActiveScene, s_PendingScene = -1;
        internal static readonly FrameContext s_Context = new FrameContext();
        internal static Thread s_MainThread;
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float RealTime => (float)s_Clock.Elapsed.TotalSeconds;

        internal static void Ensure()
        {
            if (SynchronizationContext.Current == s_Context) return;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_MainThread = Thread.CurrentThread;
        }

        /// <summary>Runs one frame.</summary>
        public static void Tick(float dt)
        {
            Ensure();
            Time.deltaTime = dt; Time.time += Time.deltaTime; Time.frameCount++;
            var behaviours = SceneObjects(false).SelectMany(g => g.m_Comps.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.m_Started && b.isActiveAndEnabled && Object.Alive(b)) { b.m_Started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled && Object.Alive(b)) Send(b, "Update");
            Coroutines.Resume();
            s_Context.Drain();
            try { OnFrame?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var d in s_PendingDestroy.ToList())
                if (d.time <= Time.time) { s_PendingDestroy.Remove(d); DestroyNow(d.obj); }
            if (s_PendingScene >= 0)
            {
                int i = s_PendingScene; s_PendingScene = -1;
                foreach (var g in s_Roots.ToList()) if (!g.m_Kept) DestroyNow(g);
                s_ActiveScene = i;
                if (Scenes.TryGetValue(i, out var build)) build(); else Debug.LogError($"Scene {i} couldn't be loaded: not registered");
            }
        }

        /// <summary>Ticks in real time (about 100 frames/s) until done() or the timeout; answers done().</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            Ensure();
            float start = RealTime, last = start;
            while (!done())
            {
                float now = RealTime;
                if (now - start >= timeoutSeconds) return done();
                Tick(Math.Max(now - last, 0.001f));
                last = now;
                int wait = 10 - (int)((RealTime - now) * 1000);
                if (wait > 0) Thread.Sleep(wait);
            }
            return true;
        }

        public static void Run(float seconds) => RunUntil(() => false, seconds);

        /// <summary>Destroys every object (kept ones too), clears coroutines, posts, pending destroys and the scene.</summary>
        public static void Reset()
        {
            Ensure();
            foreach (var g in s_Roots.ToList()) DestroyNow(g);
            s_Roots.Clear(); s_PendingDestroy.Clear(); Coroutines.s_All.Clear(); s_Context.Clear();
            s_ActiveScene = 0; s_PendingScene = -1;
            PlayerPrefs.s_Loaded = null;
        }

        internal static List<GameObject> SceneObjects(bool includeInactive)
        {
            var r = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (g.m_Destroyed || !includeInactive && !g.m_ActiveSelf) return;
                r.Add(g);
                foreach (var ch in g.m_Transform.m_Children) Walk(ch.m_GO);
            }
            foreach (var g in s_Roots.ToList()) Walk(g);
            return r;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.m_Transform.m_Children.ToList().SelectMany(c => Tree(c.m_GO)));

        /// <summary>The object's hierarchy became active (on) or inactive: Awake/OnEnable or OnDisable, and coroutines stop.</summary>
        internal static void Activate(GameObject go, bool on, bool root = true)
        {
            if (!root && !go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (var mb in go.m_Comps.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                {
                    if (!mb.m_Awoken) { mb.m_Awoken = true; Send(mb, "Awake"); }
                    if (mb.m_Enabled && go.activeInHierarchy && Object.Alive(mb)) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.m_Awoken && mb.m_Enabled) Send(mb, "OnDisable");
                    Coroutines.Stop(mb, null);
                }
            }
            foreach (var ch in go.m_Transform.m_Children.ToList()) Activate(ch.m_GO, on, false);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.m_Scene && go.activeInHierarchy) Activate(go, false);
                foreach (var g in Tree(go).Reverse())
                {
                    foreach (var mb in g.m_Comps.OfType<MonoBehaviour>()) { if (mb.m_Awoken) Send(mb, "OnDestroy"); Coroutines.Stop(mb, null); }
                    foreach (var c in g.m_Comps) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
                var p = go.m_Transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.m_Transform); else s_Roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                    Coroutines.Stop(mb, null);
                }
                c.m_GO.m_Comps.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        /// <summary>An instance method of that name and arity, of any access, declared on the type or a base.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int arity)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name, arity), out var m)) return m;
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arity && !x.IsGenericMethodDefinition);
                return s_Methods[(type, name, arity)] = m;
            }
        }

        /// <summary>Calls a Unity message (Awake, Start, Update, OnEnable, ...) if the behaviour has it; exceptions are logged.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message, 0);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Post(Action a) => s_Context.Post(_ => a(), null);
    }

    /// <summary>await continuations and posts run on the frame loop, as UnitySynchronizationContext does.</summary>
    sealed class FrameContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback d, object s)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Engine.s_MainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { done.Set(); } }, null);
            done.Wait();
        }
        public override SynchronizationContext CreateCopy() => this;
        internal void Drain()
        {
            for (int n = m_Queue.Count; n > 0 && m_Queue.TryDequeue(out var w); n--)
                try { w.d(w.s); } catch (Exception e) { Debug.LogException(e); }
        }
        internal void Clear() { while (m_Queue.TryDequeue(out _)) { } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// The name here is always "Scene" followed by the build index, whereas Unity returns the
        /// scene's own name.
        /// </summary>
        public string name => "Scene" + buildIndex;
        /// <summary>
        /// This stub answers true for every scene, including one made from an unregistered build
        /// index, while Unity's IsValid is false for a scene that was never loaded.
        /// </summary>
        public bool IsValid() => true;
        /// <summary>
        /// All live roots are returned, DontDestroyOnLoad ones included, whereas Unity moves those
        /// into a separate DontDestroyOnLoad scene and leaves them out of the active scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.s_Roots.Where(g => Object.Alive(g)).ToArray();
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame: destroys what DontDestroyOnLoad did not keep, then builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.s_PendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.s_ActiveScene };
    }
}
