using System;

/// <summary>
/// AwardPanel 的数据
/// </summary>
public class AwardPanelData : BaseUIData
{
    /// <summary>
    /// 上滑出插屏
    /// </summary>
    public bool isUp;
    public float Gold;
    public int hbMoney;
    /// <summary>
    /// 奖励的提示次数
    /// </summary>
    public int Tooltip;
    public GetEnmu getEnmu;
    /// <summary>
    /// 领取后打开天降红包
    /// </summary>
    public bool isOpenTian;
    /// <summary>
    /// 领取后的回调 (红包, 金币)
    /// </summary>
    public Action<int, float> GetAction;
    /// <summary>
    /// Ads 方式播放视频前的回调
    /// </summary>
    public Action AdAdsFront;
    /// <summary>
    /// Common 方式播放视频前的回调
    /// </summary>
    public Action AdCommonFront;
}
