/// <summary>
/// 包的开关, and the placement keys the ad scenes hand to SNADS
/// </summary>
public static class X1Config
{
    /// <summary>
    /// 免广告
    /// </summary>
    public static bool IsExemptAd = false;
    /// <summary>
    /// 广告总开关
    /// </summary>
    public static bool ISOPENAD = true;
    /// <summary>
    /// 提现开关
    /// </summary>
    public static bool IsWithdraw = true;

    public static string RewardVideoPlacementId = "RewardVideo";
    public static string FullScreenPlacementId = "FullScreen";
    public static string BannerPlacementId = "Banner";
    public static string InterstitialPlacementId = "Interstitial";
    public static string NativePlacementId = "Native";
}
