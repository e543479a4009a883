// Stands in for the Unity engine: GameObject (components, active flags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Comps = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true, m_Scene, m_Kept;
        [NonSerialized] internal Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool scene, bool rect)
        {
            m_Name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GO = this;
            m_Comps.Add(m_Transform);
            m_Scene = scene;
            if (scene) { Engine.Ensure(); Engine.s_Roots.Add(this); }
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GO.activeInHierarchy);
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (m_Scene && was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
            {
                var r = new RectTransform();
                Cloner.CopyFields(m_Transform, r, null, 0);
                r.m_GO = this; r.m_Parent = m_Transform.m_Parent; r.m_Children = m_Transform.m_Children;
                foreach (var ch in r.m_Children) ch.m_Parent = r;
                if (r.m_Parent != null) r.m_Parent.m_Children[r.m_Parent.m_Children.IndexOf(m_Transform)] = r;
                m_Comps[0] = m_Transform = r;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GO = this;
            m_Comps.Add(c);
            if (m_Scene && c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.m_Awoken = true;
                Engine.Send(mb, "Awake");
                if (mb.m_Enabled && activeInHierarchy && Alive(mb)) Engine.Send(mb, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Comps) if (c is T t && Alive(c)) return t; return default; }
        public Component GetComponent(Type type) => m_Comps.FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
        public T[] GetComponents<T>() => m_Comps.Where(Alive).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                r.AddRange(g.GetComponents<T>());
                foreach (var ch in g.m_Transform.m_Children) Walk(ch.m_GO);
            }
            Walk(this);
            return r.ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GO.activeInHierarchy) { var c = t.m_GO.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>Only active scene objects; "A/B/C" is a path from a scene root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var root in Engine.s_Roots.ToList())
                    if (root.m_Name == parts[0] && !root.m_Destroyed)
                    {
                        var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                        if (t != null && t.m_GO.activeInHierarchy) return t.m_GO;
                    }
                return null;
            }
            return Engine.SceneObjects(false).FirstOrDefault(g => g.m_Name == name);
        }

        /// <summary>Calls the method on every MonoBehaviour of this (active) object, as UnitySendMessage does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var mb in m_Comps.OfType<MonoBehaviour>().ToList())
            {
                var m = Engine.FindMethod(mb.GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(mb.GetType(), methodName, value == null ? 1 : 0);
                if (m == null) continue;
                found = true;
                try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!found) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
