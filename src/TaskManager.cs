using System;
using System.Collections.Generic;
using System.Linq;
using GARLELIX;
using LitJson;
using UnityEngine;

/// <summary>
/// 任务: the task list (server config, or the built-in one), the saved GameTaskModel, progress by
/// sign, and the count of tasks that can be claimed for the menu.
/// </summary>
public class TaskManager : UnityDoDesSingle<TaskManager>
{
    /// <summary>
    /// 可领取的任务数; also fired whenever a task changes
    /// </summary>
    public Action<int> RefreshTaskTotip;

    // 内置任务列表, replaced by the server's TaskConfig
    static List<TaskTest> principalTests = new List<TaskTest>
    {
        new TaskTest() { id = 1, describe = "收集10次能量", play_target_num = 10, awardGold = 100, hbMoney = 50 },
        new TaskTest() { id = 2, describe = "观看3次视频", adv_target_num = 3, awardGold = 100, hbMoney = 100 },
    };
    static List<TaskTest> everydayTests = new List<TaskTest>
    {
        new TaskTest() { id = 101, describe = "每日收集5次能量", play_target_num = 5, awardGold = 50, hbMoney = 30 },
        new TaskTest() { id = 102, describe = "每日观看1次视频", adv_target_num = 1, hbMoney = 60, isMustLookAds = true },
    };
    static TaskTest tenEveryTest = new TaskTest() { id = 201, describe = "每日观看10次视频", adv_target_num = 10, hbMoney = 300 };

    GameTaskModel model;

    public GameTaskModel Model
    {
        get
        {
            if (model == null) Apply();
            return model;
        }
    }

    [InitConfig]
    public static void InitConfig(JsonData jsonData)
    {
        try
        {
            JsonData data = jsonData["TaskConfig"];
            principalTests = JsonMapper.ToObject<List<TaskTest>>(data["principalTask"].ToJson());
            everydayTests = JsonMapper.ToObject<List<TaskTest>>(data["everydayTask"].ToJson());
            tenEveryTest = JsonMapper.ToObject<TaskTest>(data["TenEveryTask"].ToJson());
        }
        catch (Exception e)
        {
            Debug.LogError("解析任务配置失败, 用内置任务--" + e);
        }
        Get.Apply();
    }

    /// <summary>
    /// 每日重置: the everyday tasks and the ten-video task start over.
    /// </summary>
    [DailyReset]
    public static void DailyReset()
    {
        GameTaskModel m = Get.Model;
        m.everydayTask = m.everydayTask.ConvertAll(t => new Task() { taskTest = t.taskTest });
        m.TenEveryTask = new Task() { taskTest = m.TenEveryTask.taskTest };
        Get.Save();
    }

    /// <summary>
    /// Pairs the task list with the saved progress by id (read on first use); a new task starts empty.
    /// </summary>
    void Apply()
    {
        model = model ?? JsonTool.Read<GameTaskModel>();
        model.principalTask = principalTests.ConvertAll(t => Match(model.principalTask, t));
        model.everydayTask = everydayTests.ConvertAll(t => Match(model.everydayTask, t));
        model.TenEveryTask = Match(new List<Task>() { model.TenEveryTask }, tenEveryTest);
        Save();
    }

    static Task Match(List<Task> saved, TaskTest test)
    {
        Task task = saved.Find(t => t.taskTest != null && t.taskTest.id == test.id) ?? new Task();
        task.taskTest = test;
        return task;
    }

    /// <summary>
    /// 所有任务: principal, everyday, then the ten-video task.
    /// </summary>
    public List<Task> GetTasks()
    {
        return Model.principalTask.Concat(Model.everydayTask).Append(Model.TenEveryTask).ToList();
    }

    public void RefreshTask(TaskArgs args)
    {
        bool changed = false;
        foreach (Task task in GetTasks())
        {
            changed |= task.Refresh(args);
        }
        if (changed) Save();
    }

    /// <summary>
    /// 领取: marks a finished task claimed; false when it cannot be claimed (so it pays once).
    /// </summary>
    public bool Receive(Task task)
    {
        if (!task.IsCanGet()) return false;
        task.isGet = true;
        Save();
        return true;
    }

    void Save()
    {
        JsonTool.Save(model);
        RefreshTaskTotip?.Invoke(GetTasks().Count(t => t.IsCanGet()));
    }
}
