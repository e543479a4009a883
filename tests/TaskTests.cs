/*
 * Drives the task system through the real UI, the ad manager and the save file, and checks task
 * progress, the menu badge count and claim payouts. Each test starts from an empty save with the
 * three tasks in Config loaded. Progress() reads every task's progress in list order: task 1, then
 * 101, then 201. Tests that need login or ads also start the server with the same Config. The two
 * RefreshTask tests call the manager directly, and
 * RefreshTaskMovesOnlyTasksWithThatSignUpToTheTarget starts no server at all.
 */
using System.Linq;
using GARLELIX;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaskTests
{
    /// <summary>
    /// Task 1 needs 3 "play" events and pays 5, task 101 needs 1 "adv" and a watched video before
    /// it pays 7, and task 201 needs 10 "adv" events.
    /// </summary>
    const string Config = @"{""TaskConfig"":{
        ""principalTask"":[{""id"":1,""describe"":""play"",""play_target_num"":3,""awardGold"":10,""hbMoney"":5}],
        ""everydayTask"":[{""id"":101,""describe"":""adv"",""adv_target_num"":1,""hbMoney"":7,""isMustLookAds"":true}],
        ""TenEveryTask"":{""id"":201,""describe"":""ten"",""adv_target_num"":10}}}";

    static TaskManager Tasks => UnityDoDesSingle<TaskManager>.Get;
    static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;
    static Task Find(int id) => Tasks.GetTasks().First(t => t.taskTest.id == id);
    static string[] Progress() => Tasks.GetTasks().Select(t => t.GetProgress()).ToArray();

    public TaskTests()
    {
        TestHost.Fresh();
        // Config is loaded after Fresh, so each test begins at 0 on every task.
        TaskManager.InitConfig(JsonMapper.ToObject(Config));
    }

    [Fact]
    public void CollectingAndVideosMoveTasksTheBadgeCountsThemAndAClaimPaysOnce()
    {
        using var server = TestHost.Server(Config);
        AwardTests.StartAndLogIn();
        GridItemEnum[] kinds = GatherCore.GameCoreDataModel.GatherDataModel.gridItemEnums;
        // Up to three of the first twelve grid cells of a collectable kind are clicked, and each
        // click moves task 1 by one step.
        foreach (int i in Enumerable.Range(0, 12).Where(i => kinds[i] == GridItemEnum.Rolden || kinds[i] == GridItemEnum.Green).Take(3))
            AwardTests.Click($"UIRoot/MainPlane/core/grids/{i}/get_button");
        Text badge = GameObject.Find("UIRoot/MenuPanel/task/taskNumTotip/num").GetComponent<Text>();
        // Only task 1 is complete at this point, so the badge counts 1.
        Assert.Equal("1", badge.text);
        bool watched = false;
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hb, gold) => watched = true);
        TestHost.Until(() => watched);
        // One video moves both "adv" tasks: 101 to 1/1 and 201 to 1/10.
        Assert.Equal(new[] { "3/3", "1/1", "1/10" }, Progress());
        Assert.Equal("2", badge.text);

        AwardTests.Click("UIRoot/MenuPanel/task");
        int hbMoney = Data.HbMoney;
        AwardTests.Click("UIRoot/TaskPanel/content/1/get");
        Assert.Equal(hbMoney + 5, Data.HbMoney);
        // The claim button is disabled right after paying, and the repeated click half a second
        // later must not pay the 5 again.
        Assert.False(GameObject.Find("UIRoot/TaskPanel/content/1/get").GetComponent<Button>().interactable);
        Engine.Run(0.5f);
        AwardTests.Click("UIRoot/TaskPanel/content/1/get");
        Engine.Run(0.5f);
        Assert.Equal(hbMoney + 5, Data.HbMoney);
        Assert.Equal("1", badge.text);

        // A task that asks for a video pays only once the video has been watched.
        AwardTests.Click("UIRoot/TaskPanel/content/101/get");
        // The claim waits on a video first, so the task is not yet marked as claimed.
        Assert.False(Find(101).isGet);
        TestHost.Until(() => Find(101).isGet);
        Assert.Equal("7", GameObject.Find("UIRoot/AwardPanel/kuang/awardNum_text").GetComponent<Text>().text);
        // With no claimable task left, the whole badge object is hidden instead of showing 0.
        Assert.False(badge.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void VideosStillPayAfterTheTaskListWasOpenedAndClosed()
    {
        using var server = TestHost.Server(Config);
        AwardTests.StartAndLogIn();
        AwardTests.Click("UIRoot/MenuPanel/task");
        AwardTests.Click("UIRoot/TaskPanel/back");
        for (int video = 1; video <= 2; video++)
        {
            float award = 0;
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hb, gold) => award = hb);
            // The reward callback gives a positive amount only once the video finishes, so waiting
            // on it keeps the two videos in sequence.
            TestHost.Until(() => award > 0);
        }
        Assert.Equal("2/10", Find(201).GetProgress());
    }

    [Fact]
    public void RefreshTaskMovesOnlyTasksWithThatSignUpToTheTarget()
    {
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 2 });
        Assert.Equal(new[] { "2/3", "0/1", "0/10" }, Progress());
        // Progress is capped at the target: 2 + 5 stops at 3/3, and the "turntable" sign matches
        // no task.
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 5 });
        Tasks.RefreshTask(new TaskArgs() { sign = "turntable", amount = 1 });
        Assert.Equal(new[] { "3/3", "0/1", "0/10" }, Progress());
        // The capped value is also what the save file holds.
        Assert.Equal(3, JsonTool.Read<GameTaskModel>().principalTask[0].nums[0]);
    }

    [Fact]
    public void EverydayTasksStartOverWithTheDay()
    {
        using var server = TestHost.Server();
        Tasks.RefreshTask(new TaskArgs() { sign = "play", amount = 3 });
        Tasks.RefreshTask(new TaskArgs() { sign = "adv", amount = 2 });
        Tasks.Receive(Find(101));
        // Running the daily-reset initialisers returns 101 and 201 to zero and clears the claim,
        // while task 1 keeps 3/3.
        InitConfigTool.Init(typeof(DailyResetAttribute), null);
        Assert.Equal(new[] { "3/3", "0/1", "0/10" }, Progress());
        Assert.False(Find(101).isGet);
        Assert.Equal(0, JsonTool.Read<GameTaskModel>().everydayTask[0].nums[2]);
    }
}
