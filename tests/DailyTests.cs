/*
 * Covers the daily features: sign-in streaks, the timed work job, the online award, bubble
 * cooldown tiers, the lucky wheel, the permission award and the continuous-tap panel. Each test
 * starts from a fresh host with every ad loaded. Some tests sign in against the local server and
 * later sign in again to prove the server kept what the client sent. Others set statics or saved
 * models directly to reach a state, such as a used-up day, a past finish time or a new day.
 * Statics they change are set back at the end.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests
{
    public DailyTests()
    {
        TestHost.Fresh();
        // Every ad is loaded up front so that panels offering videos can show them.
        UnityDoDesSingle<ATSDKManager>.Get.LoadAllAd();
    }

    static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;
    static UIManager UI => UnityDoDesSingle<UIManager>.Get;
    static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    static string TextAt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    [Fact]
    public void SignInPaysOncePerDayAndANewDayContinuesTheStreak()
    {
        using var server = TestHost.Server();
        TestHost.SignIn("code-sign");
        Engine.Run(0.3f);
        int hb = Data.HbMoney;

        UI.OpenUI<SinginCanvas>();
        // The first sign-in pays 40. A second tap the same day pays nothing and leaves the day-1
        // mark set.
        Click("UIRoot/SinginCanvas/sign_but");
        Assert.Equal(hb + 40, Data.HbMoney);
        Click("UIRoot/SinginCanvas/sign_but");
        Assert.Equal(hb + 40, Data.HbMoney);
        Assert.NotNull(GameObject.Find("UIRoot/SinginCanvas/grids/day1/getImage"));

        // The server keeps the sign-in; the next login reads it back.
        Engine.Run(0.3f);
        ContinuousSignIn.SignDay = 0;
        TestHost.SignInAgain();
        Assert.Equal(1, ContinuousSignIn.SignDay);
        Assert.True(SinginCanvas.IsSignToday);
        Assert.Equal(hb + 40, Data.HbMoney);

        // A last sign-in one day back makes today a new day. The tap continues the streak to 2,
        // marks day 2 and leaves day 3 unmarked.
        ContinuousSignIn.LateSignTimeLong = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
        UI.OpenUI<SinginCanvas>();
        Click("UIRoot/SinginCanvas/sign_but");
        Assert.Equal(2, ContinuousSignIn.SignDay);
        Assert.NotNull(GameObject.Find("UIRoot/SinginCanvas/grids/day2/getImage"));
        Assert.Null(GameObject.Find("UIRoot/SinginCanvas/grids/day3/getImage"));
    }

    [Fact]
    public void GoWorkRunsAnHourOfNetworkTimeThenPaysThroughAVideoOnTheServer()
    {
        using var server = TestHost.Server();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", $"quan.suning.com=127.0.0.1:{TestHost.Port}");
        // Both statics are set for the whole test. The finally block puts IsExemptAd back, along
        // with the host map.
        GameManager.IsHaveWifi = AdManager.IsExemptAd = true;
        try
        {
            TestHost.SignIn("code-work");
            Engine.Run(0.3f);
            int hb = Data.HbMoney;
            // A player past the guide: the home view opens no first red packet.
            Data.GameDataModel.IsFinishGuide = true;
            // The home view starts GameManager, which runs GoWorkPanle.UpdateGame.
            UI.OpenUI<HomeMainPlane>();
            GoWorkPanle panel = UI.OpenUI<GoWorkPanle>();
            Click("UIRoot/GoWorkPanle/goWork_but");
            // A second tap before the network time arrives starts no second job.
            Click("UIRoot/GoWorkPanle/goWork_but");
            TestHost.Until(() => Data.GoWorkModel.isWork);
            // The countdown opens at a full hour.
            Assert.Equal("60:00后可领取", panel.DownTime_text.text);
            Engine.Run(0.5f);
            Assert.Equal(4, JsonTool.Read<GoWorkModel>().goWorkNum);

            // A finish time one second in the past ends the job. The next tap pays 5000 and opens
            // AwardPanel, and closing that panel clears isWork on disk.
            Data.GoWorkModel.Accomplish = DateTime.Now.AddSeconds(-1).ToString();
            TestHost.Until(() => panel.tootipImage.gameObject.activeSelf);
            Click("UIRoot/GoWorkPanle/goWork_but");
            Assert.Equal(hb + 5000, Data.HbMoney);
            Click("UIRoot/AwardPanel/kuang/getAward");
            Assert.False(JsonTool.Read<GoWorkModel>().isWork);

            // The server keeps the 5000; the next login reads it back.
            Engine.Run(0.3f);
            TestHost.SignInAgain();
            Assert.Equal(hb + 5000, Data.HbMoney);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
            AdManager.IsExemptAd = false;
        }
    }

    [Fact]
    public void GoWorkRefusesAJobWithNoneLeftUntilTheDailyReset()
    {
        // The home view starts GameManager (its Start runs the daily reset unless done today).
        Data.GameDataModel.LastResetDay = DateTime.Today;
        Data.GoWorkModel.goWorkNum = 0;
        UI.OpenUI<HomeMainPlane>();
        UI.OpenUI<GoWorkPanle>();
        Click("UIRoot/GoWorkPanle/goWork_but");
        Engine.Run(0.3f);
        Assert.False(Data.GoWorkModel.isWork);
        // No job starts, and the panel shows the used-up message instead of a countdown.
        Assert.Equal("今日打工次数以用完！", TextAt("UIRoot/GoWorkPanle/DownTime_text"));

        // Running the daily-reset hooks refills the saved count to 5.
        InitConfigTool.Init(typeof(DailyResetAttribute), null);
        Assert.Equal(5, JsonTool.Read<GoWorkModel>().goWorkNum);
    }

    [Fact]
    public void OnLineAwardWaitsThenOffersAClaimUntilTheDayIsUsed()
    {
        // A 60 s wait keeps the test short. The last line sets it back to 180.
        OnLineAward.WaitTime = 60;
        OnLineAward award = UnityDoDesSingle<OnLineAward>.Get;
        Assert.False(award.Refresh(out float wait));
        Assert.Equal(60, wait);
        // 61 s passes the 60 s wait, so a claim is offered.
        Engine.Tick(61);
        Assert.True(award.Refresh(out wait));

        // Receiving restarts the 60 s wait and uses one of MaxNum claims. DailyReset gives it
        // back.
        award.Receive();
        Assert.False(award.Refresh(out wait));
        Assert.Equal(60, wait);
        Assert.Equal(OnLineAward.MaxNum - 1, award.GetresidueDegree());
        OnLineAward.DailyReset();
        Assert.Equal(OnLineAward.MaxNum, award.GetresidueDegree());
        OnLineAward.WaitTime = 180;
    }

    [Fact]
    public void BubbleCooldownFollowsItsTierAndTheLastTierPastTheEnd()
    {
        BubbleHbItem.BubbleHbItemGroup.Clear();
        BubbleHbItem.isRunFinish = false;
        // The tiers read as claims from-to:seconds. One claim falls in the 5 s tier and three in
        // the 30 s tier. Nine are past the end, so the last tier's 30 s applies.
        BubbleHbItem.InitConfig(JsonMapper.ToObject(@"{""bubbleHbConfigModels"":""0-2:5,2-4:30""}"));
        UI.OpenUI<HomeMainPlane>();
        Engine.Tick(0.01f);
        var item = GameObject.Find("UIRoot/MainPlane/bubbleHb").GetComponent<BubbleHbItem>();
        double Cooldown(int claims)
        {
            BubbleHbItem.GetBubbleHbNum = claims;
            item.StatrCountDown();
            return (BubbleHbItem.finshTimeStr - DateTime.Now).TotalSeconds;
        }
        // Each range is one second under the tier, because time passes between setting the finish
        // time and reading it.
        Assert.InRange(Cooldown(1), 4, 5);
        Assert.InRange(Cooldown(3), 29, 30);
        Assert.InRange(Cooldown(9), 29, 30);
        Assert.False(item.GetComponent<Button>().interactable);

        // The home view built anew (a scene load) keeps the running cooldown; the old bubble leaves the group.
        UnityEngine.Object.Destroy(GameObject.Find("UIRoot/MainPlane"));
        Engine.Tick(0.01f);
        UI.OpenUI<HomeMainPlane>();
        Engine.Tick(0.01f);
        item = GameObject.Find("UIRoot/MainPlane/bubbleHb").GetComponent<BubbleHbItem>();
        Assert.False(item.GetComponent<Button>().interactable);
        Assert.Equal(new[] { item }, BubbleHbItem.BubbleHbItemGroup);

        // A finish time of now ends the cooldown, and the next tick makes the bubble tappable.
        BubbleHbItem.finshTimeStr = DateTime.Now;
        Engine.Tick(0.01f);
        Assert.True(item.GetComponent<Button>().interactable);
    }

    [Fact]
    public void WheelCannotBeLeftWhileTurning()
    {
        UI.OpenUI<HomeMainPlane>();
        UI.OpenUI<LuckTurntableCanvas>();
        Click("UIRoot/LuckTurntableCanvas/start");
        // While the wheel turns, Close refuses, and the back button leaves the panel open with one
        // spin used.
        Assert.False(LuckyTruntableControllerScript.Close());
        Click("UIRoot/LuckTurntableCanvas/back");
        Assert.NotNull(GameObject.Find("UIRoot/LuckTurntableCanvas"));
        Assert.Equal("今日剩余9次", TextAt("UIRoot/LuckTurntableCanvas/drawNum_text"));

        // Three seconds end the spin. The award panel is then up, and back closes the wheel.
        Engine.Tick(3);
        Assert.True(LuckyTruntableControllerScript.Close());
        Assert.NotNull(GameObject.Find("UIRoot/AwardPanel"));
        Click("UIRoot/LuckTurntableCanvas/back");
        Assert.Null(GameObject.Find("UIRoot/LuckTurntableCanvas"));
    }

    [Fact]
    public void PermissionSetInSettingsGrantsTheAwardOnce()
    {
        var game = new GameObject("GameManager");
        game.AddComponent<GameManager>();
        AndroidDevice.Settings["JudgeInstall"] = false;
        // The permission state comes from the device settings, so the hint reports it as not set.
        UI.OpenUI<CheatsPanel>(new CheatsPanelData { IHave = GameManager.Ins.JudgeInstall() });
        Assert.Equal("未设置广告权限！", TextAt("UIRoot/CheatsPanel/tishi"));
        Click("UIRoot/CheatsPanel/shezhi");
        // Returning from settings without the permission pays nothing.
        game.SendMessage("OnApplicationFocus", true);
        Assert.Equal(0, Data.HbMoney);

        AndroidDevice.Settings["JudgeInstall"] = true;
        game.SendMessage("OnApplicationFocus", true);
        // Two returns with the permission granted pay HBCheatsAward only once.
        game.SendMessage("OnApplicationFocus", true);
        Assert.Equal(GameManager.HBCheatsAward, Data.HbMoney);
        AndroidDevice.Settings.Remove("JudgeInstall");
    }

    [Fact]
    public void ContinuousTapsOpenThePanelAndTheMenuEndsTheStreak()
    {
        // The tap counter is set to 3 for this test.
        UnityDoDesSingle<AdManager>.Get.adFeedNum = 3;
        UI.OpenUI<HomeMainPlane>();
        UI.OpenUI<MenuPanel>();
        Click("UIRoot/MainPlane/continuousClickHB");
        Click("UIRoot/MainPlane/continuousClickHB");
        // After two taps, the menu's sign-in button ends the streak, so the next single tap opens
        // nothing.
        Click("UIRoot/MenuPanel/qiandao");
        Click("UIRoot/MainPlane/continuousClickHB");
        Assert.Null(GameObject.Find("UIRoot/ContinuousClickPanel"));
        Click("UIRoot/MainPlane/continuousClickHB");
        Click("UIRoot/MainPlane/continuousClickHB");
        // The third tap in an unbroken row opens the panel.
        Assert.NotNull(GameObject.Find("UIRoot/ContinuousClickPanel/defGo"));
    }
}
