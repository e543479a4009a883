/// <summary>
/// Gives Adup's delay in seconds; ishome does not change the result.
/// </summary>
public class InterstitialAdDelayed
{
    /// <summary>
    /// 插屏延迟出现的秒数
    /// </summary>
    public static float GetInterstitialAdDelayedTime(bool ishome)
    {
        return Adup.GetDelayedTime();
    }
}
