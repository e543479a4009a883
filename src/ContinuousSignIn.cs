/// <summary>
/// Sign-in state as the server reports it in game_common.sign.
/// </summary>
public static class ContinuousSignIn
{
    /// <summary>
    /// 上次签到时间
    /// </summary>
    public static long LateSignTimeLong;
    /// <summary>
    /// 已签到天数
    /// </summary>
    public static int SignDay;
}
