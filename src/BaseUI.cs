using UnityEngine;

/// <summary>
/// Base of every panel; UIManager builds the view named UIPrefabName once, calls Init once, then
/// Open on every OpenUI and Hide on HideUI.
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// 预制体名字, the class name unless a panel names another
    /// </summary>
    public virtual string UIPrefabName => GetType().Name;

    /// <summary>
    /// 界面描述
    /// </summary>
    public virtual string UIDescribe => string.Empty;

    public virtual UILevel UILevel => UILevel.Top;

    public virtual void Init()
    {
    }

    public virtual void Open(BaseUIData data = null)
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
