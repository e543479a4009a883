public class FeeIntervalPanel
{
    /// <summary>
    /// 快手信息流时奖励按钮锁住的秒数
    /// </summary>
    public static float KuaishouDel = 3;
}
