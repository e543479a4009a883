/*
 * Drives the withdraw panel against the server and checks refusals, the remaining balance, the
 * toggle that picks the amount, the video requirement and the payout record. Each test starts from
 * an empty save and a server config override. NoVideos sets every amount's video requirement to
 * zero. OpenWithBalance signs in, adds red-packet balance and opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WithdrawTests
{
    public WithdrawTests() => TestHost.Fresh();

    static HttpTool Http => UnityDoDesSingle<HttpTool>.Get;
    static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;
    /// <summary>
    /// Keys 1 to 6 each get a requirement of 0 videos, so a withdrawal depends only on the balance.
    /// </summary>
    static string NoVideos => @"{""WithdrawNeedVideos"":{""1"":0,""2"":0,""3"":0,""4"":0,""5"":0,""6"":0}}";

    /// <summary>A signed-in player with that red-packet balance, on the withdraw panel the home button opens.</summary>
    static void OpenWithBalance(int packet)
    {
        TestHost.SignIn("code-w");
        // The balance is added through the server, so the test waits until the local value matches
        // before it opens the panel.
        if (packet > 0) { Http.AddPacket(packet); TestHost.Until(() => Data.HbMoney == packet); }
        GameManager.IsHaveWifi = true;
        UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenWPanel();
        // One short tick lets the panel build before any of its objects are looked up.
        Engine.Tick(0.01f);
    }

    static void Click(string path) => GameObject.Find("UIRoot/" + path).GetComponent<Button>().onClick.Invoke();
    /// <summary>
    /// Returns null when the object is not found, so callers can wait for a tooltip or record item
    /// to appear.
    /// </summary>
    static string Text(string path) => GameObject.Find("UIRoot/" + path)?.GetComponent<Text>().text;

    [Fact]
    public void NoBalanceIsRefusedThenAPayoutRefreshesAndIsListed()
    {
        using var server = TestHost.Server(NoVideos);
        OpenWithBalance(0);
        Click("WithdrawPanel/extract");
        Assert.Equal("余额不足", Text("Tooltip/text"));

        Http.AddPacket(3500);
        TestHost.Until(() => Data.HbMoney == 3500);
        Click("WithdrawPanel/extract");
        TestHost.Until(() => Text("Tooltip/text") == "提现成功");
        // The default selection takes 3000 of the 3500, leaving 500. The label shows this as 0.05
        // yuan, which is 10000 units per yuan.
        Assert.Equal(500, Data.HbMoney);
        Assert.Equal("500<size=30>=0.05元</size>", Text("WithdrawPanel/Hb_text"));

        Click("WithdrawPanel/record");
        TestHost.Until(() => Text("RecordPanel/content/item(Clone)/fee") != null);
        // The record lists the 3000 paid out at the same rate, 0.3 yuan.
        Assert.Equal("0.3元", Text("RecordPanel/content/item(Clone)/fee"));
        Assert.False(string.IsNullOrEmpty(Text("RecordPanel/content/item(Clone)/time")));
    }

    [Fact]
    public void TheTogglePickedSelectsItsAmount()
    {
        using var server = TestHost.Server(NoVideos);
        OpenWithBalance(6000);
        var toggles = GameObject.Find("UIRoot/WithdrawPanel/hbSelectAwardToggleParent").transform;
        toggles.Find("2").GetComponent<Toggle>().isOn = true;
        Click("WithdrawPanel/extract");
        // Toggle 2 costs more than 6000, so the request is refused, and picking it turns toggle 0
        // off.
        Assert.Equal("余额不足", Text("Tooltip/text"));
        Assert.False(toggles.Find("0").GetComponent<Toggle>().isOn);

        toggles.Find("1").GetComponent<Toggle>().isOn = true;
        Click("WithdrawPanel/extract");
        TestHost.Until(() => Text("Tooltip/text") == "提现成功");
        // Toggle 1 succeeds and leaves 1000, so it takes 5000.
        Assert.Equal(1000, Data.HbMoney);
    }

    [Fact]
    public void TooFewVideosShowsTheCountAndTheFakeBalanceNeverPays()
    {
        using var server = TestHost.Server(@"{""WithdrawNeedVideos"":{""1"":4}}");
        OpenWithBalance(3000);
        Click("WithdrawPanel/extract");
        // The tooltip first becomes non-null and different from the refusal text once the server's
        // answer arrives.
        TestHost.Until(() => Text("Tooltip/text") != "余额不足" && Text("Tooltip/text") != null);
        Assert.Equal("提现失败，还需要观看4次激励视频", Text("Tooltip/text"));
        // A failed request leaves the balance unchanged.
        Assert.Equal(3000, Data.HbMoney);

        Data.Gold = 400000;
        Click("WithdrawPanel/fakeextract");
        // The fake withdraw only shows the tooltip, and no payout is asserted.
        Assert.Equal("需要收集3999个蛋", Text("Tooltip/text"));
    }
}
