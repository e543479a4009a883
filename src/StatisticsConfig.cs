/// <summary>
/// Names the events StatisticsManager.SetEventId sends, as text, to Android.
/// </summary>
public static class StatisticsConfig
{
    /// <summary>
    /// 激励视频的统计事件
    /// </summary>
    public enum EventId
    {
        TimeJobVideo,
        OfflineGoldVideo,
        HBOnlineVideo,
        WithdrawVideo
    }
}
