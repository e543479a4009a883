using System;
using UnityEngine;

/// <summary>
/// Holds the saved GameDataModel and GoWorkModel; the red packet coins and gold live in the model
/// and every change is announced to the views.
/// </summary>
public class GameDataManager : UnityDoDesSingle<GameDataManager>
{
    GameDataModel gameDataModel;
    GoWorkModel goWorkModel;

    public GameDataModel GameDataModel => gameDataModel ?? (gameDataModel = JsonTool.Read<GameDataModel>());

    public GoWorkModel GoWorkModel => goWorkModel ?? (goWorkModel = JsonTool.Read<GoWorkModel>());

    public Action<int> HbMoneyUpdateAction;
    public Action<float> GlodUpdateAction;
    /// <summary>
    /// 装备武器 (from, to)
    /// </summary>
    public Action<float, float> EquipWeaponAction;
    /// <summary>
    /// 刷新在线奖励
    /// </summary>
    public Action OnlineRefView;
    /// <summary>
    /// 微信头像
    /// </summary>
    public Texture WxIcon;
    /// <summary>
    /// 已登入过 (Login answered)
    /// </summary>
    public bool isone;
    /// <summary>
    /// 每天可获取的普通 / 视频最大红包数 (server config, these are its fallbacks)
    /// </summary>
    public int MaxCommonHbMoney = 500;
    public int MaxAdHbMoney = 15000;
    /// <summary>
    /// 每天可通过的关卡数
    /// </summary>
    public int MaxPassLevelNum = 50;

    public int HbMoney
    {
        get => GameDataModel.HbMoney;
        set
        {
            GameDataModel.HbMoney = value;
            HbMoneyUpdateAction?.Invoke(value);
        }
    }

    public float Gold
    {
        get => GameDataModel.Gold;
        set
        {
            GameDataModel.Gold = value;
            GlodUpdateAction?.Invoke(value);
        }
    }

    /// <summary>
    /// 添加红包币: today's common and ad red packets each stop at their daily maximum.
    /// </summary>
    public void AddHb(int num, bool isAd = false)
    {
        int left = isAd ? MaxAdHbMoney - GameDataModel.DayAdHbMoney : MaxCommonHbMoney - GameDataModel.DayCommonHbMoney;
        num = Math.Max(0, Math.Min(num, left));
        if (isAd)
        {
            GameDataModel.DayAdHbMoney += num;
        }
        else
        {
            GameDataModel.DayCommonHbMoney += num;
        }
        HbMoney += num;
        JsonTool.Save(GameDataModel);
    }

    /// <summary>
    /// 添加金币
    /// </summary>
    public void AddGlod(float num)
    {
        Gold += num;
        JsonTool.Save(GameDataModel);
    }

    /// <summary>
    /// 看完一次激励视频: books it in today's and the total count.
    /// </summary>
    public void Subtract(bool isresidue)
    {
        GameDataModel.DayLookAdSumNum++;
        GameDataModel.AllLookAdSumNum++;
        JsonTool.Save(GameDataModel);
    }

    /// <summary>
    /// 已装备的武器数
    /// </summary>
    float weaponNum;

    /// <summary>
    /// 重新装备武器: one weapon per level reached, from those already equipped.
    /// </summary>
    public void HeroUpdateWeapon()
    {
        EquipWeaponAction?.Invoke(weaponNum, GameDataModel.LevelGrade);
        weaponNum = GameDataModel.LevelGrade;
    }

    /// <summary>
    /// 每日重置: clears today's counts and records the day.
    /// </summary>
    [DailyReset]
    public static void DailyReset()
    {
        GameDataModel model = Get.GameDataModel;
        model.DayCommonHbMoney = 0;
        model.DayAdHbMoney = 0;
        model.DayLookAdSumNum = 0;
        model.intDayNum = 0;
        model.feeDayNum = 0;
        model.bannerDayNum = 0;
        model.PassLevelNum = 0;
        model.AccomplishDownLoadTaskNum = 0;
        model.DayWithdrawNum = 0;
        model.LastResetDay = DateTime.Today;
        JsonTool.Save(model);
        // 打工次数
        Get.GoWorkModel.goWorkNum = new GoWorkModel().goWorkNum;
        JsonTool.Save(Get.GoWorkModel);
    }
}
