using UnityEngine;

/// <summary>
/// Base for game modes; subclasses must provide init, start and next-level, and may override reset.
/// </summary>
public abstract class CoreBase : MonoBehaviour
{
    /// <summary>
    /// 初始化
    /// </summary>
    public abstract void Init();
    /// <summary>
    /// 开始玩耍
    /// </summary>
    public abstract void StartPlay();
    /// <summary>
    /// 下一关卡
    /// </summary>
    public abstract void NextLevel();
    protected virtual void Awake()
    {

    }

    /// <summary>
    /// 重新开始当前游戏
    /// </summary>
    public virtual void ResetPlay()
    {

    }

}
