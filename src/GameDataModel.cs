using System;

/// <summary>
/// 玩家的本地存档 (JsonTool). The Day* and *DayNum counts are today's, cleared by the daily
/// reset, which records its day in LastResetDay.
/// </summary>
public class GameDataModel
{
    public string Token;
    public string TempToken;
    public bool IsFinishGuide;
    public string WxName;
    public string WxIconUrl;
    /// <summary>
    /// 红包币
    /// </summary>
    public int HbMoney;
    /// <summary>
    /// 金币(假红包币)
    /// </summary>
    public float Gold;
    /// <summary>
    /// 今日获得的普通红包币 / 视频红包币
    /// </summary>
    public int DayCommonHbMoney;
    public int DayAdHbMoney;
    /// <summary>
    /// 今日/总共观看激励视频数
    /// </summary>
    public int DayLookAdSumNum;
    public int AllLookAdSumNum;
    /// <summary>
    /// 今日展示的插屏 / 信息流 / banner 数
    /// </summary>
    public int intDayNum;
    public int feeDayNum;
    public int bannerDayNum;
    /// <summary>
    /// 关卡, from 1
    /// </summary>
    public int LevelGrade = 1;
    /// <summary>
    /// 今日通过的关卡数
    /// </summary>
    public int PassLevelNum;
    public bool IsOldUser;
    /// <summary>
    /// 今日完成的下载任务数
    /// </summary>
    public int AccomplishDownLoadTaskNum;
    /// <summary>
    /// 去设置广告权限了 (checked on return from the settings screen)
    /// </summary>
    public bool IsGoSetting;
    /// <summary>
    /// 今日提现次数
    /// </summary>
    public int DayWithdrawNum;
    /// <summary>
    /// 上次每日重置的日期
    /// </summary>
    public DateTime LastResetDay;

    Role currRole = new Role();

    public Role GetCurrRole()
    {
        return currRole;
    }
}
