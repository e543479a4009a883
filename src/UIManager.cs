using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Builds each panel's view once under UIRoot and opens, hides and hands out the panels.
/// </summary>
public class UIManager : UnityDoDesSingle<UIManager>
{
    Dictionary<Type, BaseUI> panels = new Dictionary<Type, BaseUI>();

    /// <summary>
    /// The scene's UIRoot, built from its view when the scene has none.
    /// </summary>
    public Transform UIRoot
    {
        get
        {
            GameObject root = GameObject.Find("UIRoot");
            if (root == null)
            {
                root = Instantiate(Resources.Load<GameObject>("UIRoot"));
                root.name = "UIRoot";
            }
            return root.transform;
        }
    }

    public T OpenUI<T>(BaseUIData data = null) where T : BaseUI
    {
        T panel = GetPanel<T>();
        if (panel.UILevel == UILevel.Top)
        {
            panel.transform.SetAsLastSibling();
        }
        panel.Open(data);
        return panel;
    }

    public void HideUI<T>() where T : BaseUI
    {
        if (panels.TryGetValue(typeof(T), out BaseUI panel) && panel != null)
        {
            panel.Hide();
        }
    }

    public T GetPanel<T>() where T : BaseUI
    {
        return (T)GetPanel(typeof(T));
    }

    /// <summary>
    /// The panel of that type, built and inited when it is not there yet (a panel destroyed with
    /// its scene is built again).
    /// </summary>
    public BaseUI GetPanel(Type type)
    {
        if (panels.TryGetValue(type, out BaseUI panel) && panel != null)
        {
            return panel;
        }
        // The prefab name is a property of the panel class: read it off a bare instance that
        // never enters the scene.
        string prefabName = ((BaseUI)RuntimeHelpers.GetUninitializedObject(type)).UIPrefabName ?? type.Name;
        GameObject go = Instantiate(Resources.Load<GameObject>(prefabName), UIRoot);
        go.name = prefabName;
        panel = (BaseUI)go.GetComponent(type);
        panels[type] = panel;
        panel.Init();
        return panel;
    }
}
