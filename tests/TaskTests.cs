using System.Linq;
using GARLELIX;
using LitJson;
using UnityEngine;
using Xunit;

public class TaskTests
{
    static TaskManager Tasks => UnityDoDesSingle<TaskManager>.Get;

    public TaskTests()
    {
        TestHost.Fresh();
        TaskManager.InitConfig(JsonMapper.ToObject(@"{""TaskConfig"":{
            ""principalTask"":[{""id"":1,""describe"":""play"",""play_target_num"":3,""awardGold"":10,""hbMoney"":5}],
            ""everydayTask"":[{""id"":101,""describe"":""adv"",""adv_target_num"":2,""hbMoney"":7,""isMustLookAds"":true}],
            ""TenEveryTask"":{""id"":201,""describe"":""ten"",""adv_target_num"":10}}}"));
    }

    static Task Find(int id) => Tasks.GetTasks().First(t => t.taskTest.id == id);

    [Fact]
    public void RefreshTaskMovesOnlyTasksWithThatSignUpToTheTarget()
    {
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 2 });
        Assert.Equal(new[] { "2/3", "0/2", "0/10" }, Tasks.GetTasks().Select(t => t.GetProgress()));
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 5 });
        Tasks.RefreshTask(new TaskArgs() { sign = "adv", amount = 1 });
        Assert.Equal(new[] { "3/3", "1/2", "1/10" }, Tasks.GetTasks().Select(t => t.GetProgress()));
        Assert.Equal(3, JsonTool.Read<GameTaskModel>().principalTask[0].nums[0]);
    }

    [Fact]
    public void BadgeCountsFinishedUnclaimedTasks()
    {
        UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>();
        GameObject badge = GameObject.Find("UIRoot/MenuPanel/task").transform.Find("taskNumTotip").gameObject;
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 3 });
        Tasks.RefreshTask(new TaskArgs() { sign = "adv", amount = 2 });
        Assert.Equal("2", badge.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.True(Tasks.Receive(Find(1)));
        Assert.Equal("1", badge.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.True(Tasks.Receive(Find(101)));
        Assert.False(badge.activeSelf);
    }

    [Fact]
    public void EverydayTasksStartOverWithTheDay()
    {
        using var server = TestHost.Server();
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 3 });
        Tasks.RefreshTask(new TaskArgs() { sign = "adv", amount = 2 });
        Tasks.Receive(Find(101));
        InitConfigTool.Init(typeof(DailyResetAttribute), null);
        Assert.Equal(new[] { "3/3", "0/2", "0/10" }, Tasks.GetTasks().Select(t => t.GetProgress()));
        Assert.False(Find(101).isGet);
        Assert.Equal(0, JsonTool.Read<GameTaskModel>().everydayTask[0].nums[2]);
    }
}
