/// <summary>
/// 奖励页面的领取方式
/// </summary>
public enum GetEnmu
{
    Direct,
    Confirm,
    Ads,
    Common
}
