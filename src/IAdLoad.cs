/// <summary>
/// 广告加载 — what every ad kind that ATSDKManager loads has in common.
/// </summary>
public interface IAdLoad
{
    void loadAd();
}
