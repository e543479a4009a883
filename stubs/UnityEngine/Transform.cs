// Stands in for the Unity engine: Transform and RectTransform (the object tree, sibling order, plain positions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var t = p; t != null; t = t.m_Parent) if (t == this) { Debug.LogError("SetParent: a parent cannot be its own child"); return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool was = m_GO.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else Engine.s_Roots.Remove(m_GO);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this); else if (m_GO.m_Scene) Engine.s_Roots.Add(m_GO);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (m_GO.m_Scene && was != m_GO.activeInHierarchy) Engine.Activate(m_GO, !was);
        }

        /// <summary>A path of child names ("a/b/c"), inactive children included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.m_Children.FirstOrDefault(c => c.m_GO.m_Name == part)) == null) return null;
            return t;
        }
        List<Transform> Siblings => m_Parent?.m_Children ?? Engine.s_Roots.Select(g => g.m_Transform).ToList();
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order in this stub, so SetSiblingIndex, SetAsFirstSibling
            // and SetAsLastSibling do nothing on them. Unity reorders root objects in the scene as
            // well.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
    }

    public class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// In Unity, anchoredPosition is measured from the anchors, and rect's size also follows
        /// the parent's size when the anchors are spread apart. This stub has no anchors, so
        /// anchoredPosition is just the local x and y, and rect's size is always sizeDelta.
        /// </summary>
        public Vector2 anchoredPosition { get => m_LocalPosition; set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}
