using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AwardTests
{
    public AwardTests() => TestHost.Fresh();

    static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;
    static UIManager UI => UnityDoDesSingle<UIManager>.Get;
    static bool Shown(string path) => GameObject.Find(path) != null;
    internal static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();

    /// <summary>The game started as a new player who signs in; ads loaded, home screen up.</summary>
    internal static void StartAndLogIn()
    {
        Engine.Scenes[1] = () => new GameObject("GameManager").AddComponent<GameManager>();
        AndroidDevice.Handlers["WXLogin"] = a => { GameObject.Find((string)a[0]).SendMessage((string)a[1], "code-award"); return null; };
        SceneManager.LoadScene(1);
        TestHost.Until(() => Shown("UIRoot/WXLoginPlane/login"));
        Click("UIRoot/WXLoginPlane/login");
        // InitAward (the first red packet's amounts) has synced the balances.
        TestHost.Until(() => Data.HbMoney > 0 && UnityDoDesSingle<ATSDKManager>.Get.vidoeScenes.isReady());
    }

    [Fact]
    public void FirstRedPacketShowsTheServersAmountsAndEndsTheGuide()
    {
        using var server = TestHost.Server(@"{""InitAwardMin"":2345,""InitAwardMax"":2345}");
        StartAndLogIn();
        Click("UIRoot/OpenHbPanel/open");
        Assert.Equal("2345", GameObject.Find("UIRoot/OpenHbPanel/chaiHb/getnum").GetComponent<Text>().text);
        Assert.True(JsonTool.Read<GameDataModel>().IsFinishGuide);
    }

    [Fact]
    public void DirectCreditsGoldAndRedPacketsOnceOnOpen()
    {
        using var server = TestHost.Server();
        StartAndLogIn();
        float gold = Data.Gold;
        int hb = Data.HbMoney;
        UI.OpenUI<AwardPanel>(new AwardPanelData { getEnmu = GetEnmu.Direct, Gold = 5, hbMoney = 70 });
        Assert.Equal((gold + 5, hb + 70), (Data.Gold, Data.HbMoney));

        Click("UIRoot/AwardPanel/kuang/getAward");
        Engine.Run(0.3f);
        Assert.False(Shown("UIRoot/AwardPanel"));
        Assert.Equal((gold + 5, hb + 70), (Data.Gold, Data.HbMoney));
    }

    [Fact]
    public void ConfirmWithTianOpensHbAwardPanelAndRunsGetActionAfterIt()
    {
        using var server = TestHost.Server();
        StartAndLogIn();
        (int, float)? got = null;
        UI.OpenUI<AwardPanel>(new AwardPanelData { getEnmu = GetEnmu.Confirm, isOpenTian = true, hbMoney = 30, Gold = 3, GetAction = (h, g) => got = (h, g) });
        Click("UIRoot/AwardPanel/kuang/getAward");
        Assert.True(Shown("UIRoot/HbAwardPanel"));
        Assert.Null(got);

        int hb = Data.HbMoney;
        int sky = int.Parse(GameObject.Find("UIRoot/HbAwardPanel/hb_text").GetComponent<Text>().text);
        Click("UIRoot/HbAwardPanel/get_button");
        Assert.Equal((30, 3f), got);
        TestHost.Until(() => Data.HbMoney == hb + sky && !Shown("UIRoot/HbAwardPanel"));
    }

    [Fact]
    public void HbAwardMultiplyCreditsHbNumTimesMultipleAfterAVideo()
    {
        using var server = TestHost.Server();
        StartAndLogIn();
        int adHb = Data.GameDataModel.DayAdHbMoney;
        bool after = false;
        UI.OpenUI<HbAwardPanel>(new HbAwardPanelData { AwardEnum = HbAwardEnum.award, hbNum = 40, multiple = 3, GetAction = () => after = true });
        Click("UIRoot/HbAwardPanel/duobei_button");
        TestHost.Until(() => after);
        Assert.Equal(adHb + 120, Data.GameDataModel.DayAdHbMoney);
        Assert.False(Shown("UIRoot/HbAwardPanel"));
    }

    [Fact]
    public void StartOffersTheGoldEarnedWhileAwayAndTheTripledClaimPaysThreeTimes()
    {
        using var server = TestHost.Server();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", $"quan.suning.com=127.0.0.1:{TestHost.Port}");
        PlayerPrefs.SetString("OffLineLastTime", DateTime.Now.AddMinutes(-30).ToString());
        StartAndLogIn();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        TestHost.Until(() => Shown("UIRoot/OffLineEarningsPanel"));
        int gold = (int)(30 * OffLineTimer.OffLineGoldPerMinute);
        Assert.Equal(gold.ToString(), GameObject.Find("UIRoot/OffLineEarningsPanel/goldText").GetComponent<Text>().text);

        // The video's own reward is synced from the server right after; the claim's credit is the step before.
        var golds = new List<float>();
        Data.GlodUpdateAction += golds.Add;
        float before = Data.Gold;
        Click("UIRoot/OffLineEarningsPanel/threeGet");
        TestHost.Until(() => !Shown("UIRoot/OffLineEarningsPanel"));
        Assert.Equal(before + gold * 3, golds[0]);
    }

    [Fact]
    public void OffLineGoldStopsAtTheCap()
    {
        using var server = TestHost.Server();
        PlayerPrefs.SetString("OffLineLastTime", DateTime.Now.AddDays(-30).ToString());
        StartAndLogIn();
        TestHost.Until(() => Shown("UIRoot/OffLineEarningsPanel"));
        Assert.Equal(OffLineTimer.OffLineMaxGold.ToString(), GameObject.Find("UIRoot/OffLineEarningsPanel/goldText").GetComponent<Text>().text);
    }
}
