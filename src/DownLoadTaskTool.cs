/*
 * The download task runs in three steps. StartTask checks today's count and asks AdManager for the
 * download-task ad. When the player comes back to the game, OnApplicationFocus asks the Android
 * side whether the ad's app for StartTaskPlatform is installed, then sets IsAccomplish and tells
 * the view. GetAward pays, counts the task and refreshes both views. AdManager.isDownLoadTask
 * links the ad to the focus check.
 */
using System;
using UnityEngine;

/// <summary>
/// 下载任务: 播放下载类广告, 广告里的应用安装后可领取奖励, 每天5次 (AccomplishDownLoadTaskNum, 每日重置).
/// </summary>
public class DownLoadTaskTool : UnityDoDesSingle<DownLoadTaskTool>
{
    /// <summary>
    /// 本次任务广告的平台 (AdManager的下载任务序号)
    /// </summary>
    public int StartTaskPlatform;
    /// <summary>
    /// 任务已完成, 等待领取
    /// </summary>
    public bool IsAccomplish;
    public Action<bool> refreshView;
    /// <summary>
    /// 每次的红包奖励
    /// </summary>
    public int AwardHbMoney = 1000;

    public void StartTask()
    {
        // The count rises only in GetAward, so a started but unclaimed task does not use up one of
        // the 5.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum >= 5)
        {
            Tooltip.ShowTooltip("今日下载任务次数已用完");
            return;
        }
        UnityDoDesSingle<AdManager>.Get.ShowDownLoadTaskReward();
    }

    /// <summary>
    /// 回到游戏时问安卓端广告里的应用是否已安装
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        // Short-circuit order means the Android side is asked only when focus returns while a task
        // is pending.
        if (!focus || !UnityDoDesSingle<AdManager>.Get.isDownLoadTask || !Tool.GetActivity().Call<bool>("IsInstallTaskApp", StartTaskPlatform))
        {
            return;
        }
        // Clearing the flag first stops a later focus from reporting the same install again.
        UnityDoDesSingle<AdManager>.Get.isDownLoadTask = false;
        IsAccomplish = true;
        refreshView?.Invoke(true);
    }

    public void GetAward()
    {
        IsAccomplish = false;
        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum++;
        UnityDoDesSingle<HttpTool>.Get.AddPacket(AwardHbMoney);
        // As an ad red packet, this is capped by today's ad allowance: with the default 15000 and
        // 14500 already taken, only 500 is added.
        UnityDoDesSingle<GameDataManager>.Get.AddHb(AwardHbMoney, true);
        Tooltip.ShowTooltip($"获得{AwardHbMoney}元宝");
        refreshView?.Invoke(false);
        UnityDoDesSingle<UIManager>.Get.GetPanel<DownLoadTaskPanel>().refreshCiShuView();
    }
}
