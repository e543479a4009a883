/// <summary>
/// 广告平台
/// </summary>
public enum AdPlatform
{
    DEFAULT,
    Null,
    GROMORE,
    BQT,
    CSJ,
    KUAISHOU,
    YLH,
    SIGMOB,
    MTG
}
