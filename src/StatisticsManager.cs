/// <summary>
/// 统计: reports to the Android side.
/// </summary>
public class StatisticsManager : UnityDoDesSingle<StatisticsManager>
{
    /// <summary>
    /// 下一个激励视频的统计事件
    /// </summary>
    public void SetEventId(StatisticsConfig.EventId eventId)
    {
        Tool.GetActivity().Call("SetEventId", eventId.ToString());
    }

    /// <summary>
    /// 开始关卡
    /// </summary>
    public void StartLevel(int level)
    {
        Tool.GetActivity().Call("StartLevel", level);
    }
}
