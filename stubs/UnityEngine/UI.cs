// Stands in for the Unity engine: UnityEvent/UnityAction, UnityEngine.UI (Graphic, MaskableGraphic, Image, RawImage, Text, Mask,
// Selectable, Button, Toggle, ToggleGroup, InputField, StencilMaterial, MaskUtilities, RectTransformUtility, ICanvasRaycastFilter),
// UnityEngine.EventSystems.UIBehaviour and the UnityEngine.Rendering enums they use. No renderer: state only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>Persistent (view-bound) calls: kept by Instantiate, re-targeted at the clone; RemoveAllListeners leaves them.</summary>
        internal List<(Object target, MethodInfo method)> m_Persistent = new List<(Object, MethodInfo)>();
        internal List<Delegate> m_Calls = new List<Delegate>();
        public void RemoveAllListeners() => m_Calls.Clear();
        internal void AddPersistent(Object target, MethodInfo method) => m_Persistent.Add((target, method));
        protected void InvokePersistent(object[] args)
        {
            foreach (var (t, m) in m_Persistent.ToList())
            {
                if (!Object.Alive(t)) continue;
                try { m.Invoke(t, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (t, m) in m_Persistent) e.m_Persistent.Add((map != null && map.TryGetValue(t, out var n) ? (Object)n : t, m));
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { InvokePersistent(null); foreach (UnityAction a in m_Calls.ToList()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (UnityAction<T0> a in m_Calls.ToList()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace, IncrementSaturate, DecrementSaturate, Invert, IncrementWrap, DecrementWrap }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    [Flags] public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}

namespace UnityEngine.UI
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public abstract class Graphic : UIBehaviour
    {
        static Material s_Default;
        internal Color m_Color = Color.white;
        internal bool m_RaycastTarget = true;
        internal Material m_Material;
        public static Material defaultGraphicMaterial => s_Default ??= new Material("Default UI Material");
        public Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material ?? defaultGraphicMaterial; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;
        internal bool m_Maskable = true;
        public bool maskable { get => m_Maskable; set { m_Maskable = value; m_ShouldRecalculateStencil = true; } }

        /// <summary>Inside Masks: a stencil material that draws where the enclosing masks wrote.</summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            var m = baseMaterial;
            // The stencil depth is worked out once, and again only after maskable is set.
            // Reparenting, or turning a Mask on or off, leaves the old depth in this stub, whereas
            // Unity marks the depth for recalculation on those changes.
            if (m_ShouldRecalculateStencil)
            {
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, MaskUtilities.FindRootSortOverrideCanvas(transform)) : 0;
                m_ShouldRecalculateStencil = false;
            }
            if (m_StencilValue > 0 && GetComponent<Mask>() == null)
            {
                var maskMat = StencilMaterial.Add(m, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.Equal, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                StencilMaterial.Remove(m_MaskMaterial);
                m = m_MaskMaterial = maskMat;
            }
            return m;
        }
    }

    public class Image : MaskableGraphic
    {
        internal Sprite m_Sprite;
        internal float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public override void SetNativeSize() { if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class RawImage : MaskableGraphic
    {
        internal Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        internal string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Mask : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        public virtual bool MaskEnabled() => IsActive() && graphic != null;
    }

    public static class MaskUtilities
    {
        /// <summary>No Canvas here: the top of the hierarchy stands for the root canvas.</summary>
        public static Transform FindRootSortOverrideCanvas(Transform start) => start.root;
        /// <summary>How many active Masks enclose the transform (up to stopAfter).</summary>
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter) return 0;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponents<Mask>().Any(m => m.MaskEnabled())) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    /// <summary>Shared stencil variants of materials, counted per user.</summary>
    public static class StencilMaterial
    {
        class Entry { public Material baseMat, customMat; public string key; public int count; }
        static readonly List<Entry> s_List = new List<Entry>();
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null) return null;
            string key = $"Stencil Id:{stencilID}, Op:{operation}, Comp:{compareFunction}, WriteMask:{writeMask}, ReadMask:{readMask}, ColorMask:{colorWriteMask}";
            var e = s_List.FirstOrDefault(x => x.baseMat == baseMat && x.key == key);
            if (e == null)
            {
                var m = new Material(baseMat) { name = key + " (" + baseMat.name + ")" };
                m.SetInt("_Stencil", stencilID); m.SetInt("_StencilOp", (int)operation); m.SetInt("_StencilComp", (int)compareFunction);
                m.SetInt("_StencilReadMask", readMask); m.SetInt("_StencilWriteMask", writeMask); m.SetInt("_ColorMask", (int)colorWriteMask);
                s_List.Add(e = new Entry { baseMat = baseMat, customMat = m, key = key });
            }
            e.count++;
            return e.customMat;
        }
        public static void Remove(Material customMat)
        {
            var e = s_List.FirstOrDefault(x => customMat != null && x.customMat == customMat);
            if (e != null && --e.count == 0) { s_List.Remove(e); Engine.DestroyNow(e.customMat); }
        }
    }

    public class Selectable : UIBehaviour
    {
        internal bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// CanvasGroups are not consulted here. In Unity, an enclosing CanvasGroup with
        /// interactable off also makes this return false.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        internal ToggleGroup m_Group;
        internal bool m_IsOn;
        public ToggleGroup group { get => m_Group; set { m_Group = value; if (m_IsOn && value != null && IsActive()) value.NotifyToggleOn(this); } }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsActive() && IsActive() && (value || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, notify);
            }
            if (notify) onValueChanged.Invoke(m_IsOn);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal bool m_AllowSwitchOff;
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }
        IEnumerable<Toggle> Toggles => Object.FindObjectsOfType<Toggle>().Where(t => t.m_Group == this && t.IsActive());
        /// <summary>
        /// A toggle that is not in this group is accepted here and still turns the group's other
        /// toggles off. Unity throws an ArgumentException for such a toggle.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in Toggles.Where(t => t != toggle && t.isOn).ToList())
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
        }
        public bool AnyTogglesOn() => Toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => Toggles.Where(t => t.isOn);
    }

    /// <summary>
    /// Only Selectable's interactable state exists here. Unity's InputField also holds its text,
    /// its edit events and the editing itself.
    /// </summary>
    public class InputField : Selectable { }

    public static class RectTransformUtility
    {
        /// <summary>No camera projection here: a screen point is a world point (an overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            // Always true in this stub. Unity returns false when the ray from the screen point
            // does not meet the rectangle's plane.
            return true;
        }
    }
}
