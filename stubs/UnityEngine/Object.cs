// Stands in for the Unity engine: UnityEngine.Object (null semantics, Instantiate, Destroy, Find), Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal int m_Id = ++s_NextId;
        [NonSerialized] internal string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name
        {
            get => this is Component c ? c.m_GO?.m_Name : m_Name;
            set { if (this is Component c) c.m_GO.m_Name = value; else m_Name = value; }
        }
        public override string ToString() => $"{name} ({GetType().FullName})";
        internal static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => m_Id;

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        /// <summary>Destroyed at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0) { if (Alive(obj)) Engine.s_PendingDestroy.Add((obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object or component marks its hierarchy's root as kept here, whereas Unity
            // only warns for a non-root object and keeps nothing.
            if (go != null) go.transform.root.gameObject.m_Kept = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects(false).SelectMany(g => g.m_Comps).OfType<T>().Where(Alive).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GO;
        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.transform;
        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public Component GetComponent(Type type) => m_GO.GetComponent(type);
        public T[] GetComponents<T>() => m_GO.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GO.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GO.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GO.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.m_Awoken && m_GO.activeInHierarchy) Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GO != null && m_GO.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, null);
    }

    /// <summary>Object.Instantiate: clones a hierarchy as Unity does (serialized fields copied, references inside remapped).</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var clone = CloneTree(src, map);
                clone.m_Name = src.m_Name + "(Clone)";
                foreach (var kv in map.ToList())
                    if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
                foreach (var g in Engine.Tree(clone)) g.m_Scene = true;
                Engine.Ensure();
                Engine.s_Roots.Add(clone);
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                if (clone.activeInHierarchy) Engine.Activate(clone, true);
                return (Object)map[original];
            }
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, null, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject g, Dictionary<object, object> map)
        {
            var n = new GameObject(g.m_Name, false, g.transform is RectTransform) { m_ActiveSelf = g.m_ActiveSelf };
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g.m_Comps)
                if (!(c is Transform)) { var nc = (Component)Activator.CreateInstance(c.GetType(), true); nc.m_GO = n; n.m_Comps.Add(nc); map[c] = nc; }
            foreach (var ch in g.transform.m_Children)
            {
                var nt = CloneTree(ch.gameObject, map).transform;
                nt.m_Parent = n.transform;
                n.transform.m_Children.Add(nt);
            }
            return n;
        }

        static readonly object Skip = new object();
        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || IsEngine(t) || f.IsDefined(typeof(SerializeField)))) continue;
                    var v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type)) return v != null && map != null && map.TryGetValue(v, out var m) ? m : v;
            if (type.IsValueType || type == typeof(string)) return v;
            if (v == null || depth > 7) return Skip;
            if (v is Events.UnityEventBase e) return e.CloneFor(map);
            if (type.IsArray)
            {
                var et = type.GetElementType(); var a = (Array)v; var r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), et, map, depth + 1); if (x != Skip) r.SetValue(x, i); }
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0]; var r = (IList)Activator.CreateInstance(type);
                foreach (var o in (IList)v) { var x = CopyValue(o, et, map, depth + 1); r.Add(x == Skip ? null : x); }
                return r;
            }
            if (type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace?.StartsWith("System") != true)
            {
                var r = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }
}
