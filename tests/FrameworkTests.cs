/*
 * Checks the static config and data helpers without a server. InitConfigTool.Init applies a JSON
 * object to the members marked by an attribute type; the same call with DailyResetAttribute and
 * null data runs the daily reset. The other tests cover the grid dealer, the age-based ad caps,
 * the ad reward table and DelayedUtility's timing. Static fields carry over between calls within a
 * test. The fallback test relies on this by applying a good config before a bad one.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    public FrameworkTests() => TestHost.Fresh();

    [Fact]
    public void ServerConfigIsAppliedThroughInitConfigTool()
    {
        // Prices are comma-separated min-max pairs, and AdupConfig is dash-separated. With
        // 0-1-2-2, the delay read back lies between 2 and 2.1.
        InitConfigTool.Init(typeof(InitConfigAttribute), JsonMapper.ToObject(
            @"{""newRoldenPriceConfig"":""1-2,3-4"",""AdupConfig"":""0-1-2-2"",
               ""newGatherConfigModel"":{""GatherConfig"":[{""CreateTime"":2,""RoldenNum"":12,""GreenNum"":0,""RedpacketNum"":0}]}}"));

        Assert.Equal(new List<Vector2Int> { new Vector2Int(1, 2), new Vector2Int(3, 4) }, GatherPrice.newRoldenPriceConfig);
        Assert.Equal(12, GatherCore.newGatherConfigModel.GatherConfig[0].RoldenNum);
        Assert.InRange(Adup.GetDelayedTime(), 2f, 2.1f);
    }

    [Fact]
    public void MalformedConfigFallsBackWithoutStoppingTheOthers()
    {
        // This first valid AdupConfig sets the times that the malformed second one must leave in
        // place.
        InitConfigTool.Init(typeof(InitConfigAttribute), JsonMapper.ToObject(@"{""AdupConfig"":""0-1-2-2""}"));
        InitConfigTool.Init(typeof(InitConfigAttribute), JsonMapper.ToObject(
            @"{""newRoldenPriceConfig"":""1-2,x"",""AdupConfig"":""5-0.5-bad-9"",
               ""newGatherConfigModel"":{""GatherConfig"":[{""CreateTime"":3,""RoldenNum"":4,""GreenNum"":4,""RedpacketNum"":4}]}}"));

        // The price table goes back to its 31 built-in ranges, Adup keeps the times it had, and
        // the gather waves after them are still read.
        Assert.Equal(31, GatherPrice.newRoldenPriceConfig.Count);
        // The first default range is 15 to 25. A single bad pair drops the whole configured price
        // list, not just that pair.
        Assert.Equal(new Vector2Int(15, 25), GatherPrice.newRoldenPriceConfig[0]);
        Assert.InRange(Adup.GetDelayedTime(), 2f, 2.1f);
        Assert.Equal(4, GatherCore.newGatherConfigModel.GatherConfig[0].RedpacketNum);
    }

    [Fact]
    public void RandGridItemEnumDealsEachKindItsCount()
    {
        // 6 + 5 + 1 fills exactly 12 cells. The second call asks for 21 and must still hold at
        // most one red packet and no golden cell.
        var grid = GatherCore.RandGridItemEnum(new RandItemEunmModel { RoldenNum = 6, GreenNum = 5, RedpacketNum = 1 });
        Assert.Equal(12, grid.Length);
        Assert.Equal(6, grid.Count(g => g == GridItemEnum.Rolden));
        Assert.Equal(5, grid.Count(g => g == GridItemEnum.Green));
        Assert.Equal(1, grid.Count(g => g == GridItemEnum.Redpacket));

        var many = GatherCore.RandGridItemEnum(new RandItemEunmModel { RoldenNum = 0, GreenNum = 20, RedpacketNum = 1 });
        Assert.True(many.Count(g => g == GridItemEnum.Redpacket) <= 1 && !many.Contains(GridItemEnum.Rolden));
    }

    [Fact]
    public void AdCapsFollowThePlayersAge()
    {
        AdConfig.newFeeDayMax = 1;
        AdConfig.oldFeeDayMax = 2;
        AdConfig.newBannerDayMax = 3;
        AdConfig.oldBannerDayMax = 4;
        // createDay 0 selects the new-player caps, and 1 selects the old-player caps.
        GameManager.createDay = 0;
        Assert.Equal((1, 3), (AdConfig.FeeDayMax, AdConfig.BannerDayMax));
        GameManager.createDay = 1;
        Assert.Equal((2, 4), (AdConfig.FeeDayMax, AdConfig.BannerDayMax));
    }

    [Fact]
    public void AdRewardTableClampsAtBothEndsAndCaps()
    {
        var model = UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
        model.DayLookAdSumNum = 0;
        // Each count maps to a base plus up to 8 extra: 0 gives 270 to 278 and 3 gives 200 to 208.
        // 500, far past the table, is clamped to the last entry, 130 to 138.
        Assert.InRange(UnityDoDesSingle<AdManager>.Get.GetAdIndexToHb(), 270, 278);
        model.DayLookAdSumNum = 3;
        Assert.InRange(UnityDoDesSingle<AdManager>.Get.GetAdIndexToHb(), 200, 208);
        model.DayLookAdSumNum = 500;
        Assert.InRange(UnityDoDesSingle<AdManager>.Get.GetAdIndexToHb(), 130, 138);
        // A lower OneAdMaxHb caps the result exactly. It is set back to 1200 because it is static
        // and would otherwise carry into other tests.
        AdManager.OneAdMaxHb = 100;
        Assert.Equal(100, UnityDoDesSingle<AdManager>.Get.GetAdIndexToHb());
        AdManager.OneAdMaxHb = 1200;
    }

    [Fact]
    public void DelayedUtilityRunsOnTheFrameLoop()
    {
        int ran = 0, repeats = 0;
        // A 0.01 tick must not fire the 0.2 delay. Waiting for one run and three repeats, then
        // running 0.3 more, shows the one-shot fires only once.
        UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() => ran++, 0.2f);
        UnityDoDesSingle<DelayedUtility>.Get.DelayedWhileFunc(() => repeats++, 0.1f);
        Engine.Tick(0.01f);
        Assert.Equal(0, ran);
        TestHost.Until(() => ran == 1 && repeats >= 3);
        Engine.Run(0.3f);
        Assert.Equal(1, ran);
    }

    [Fact]
    public void DailyResetClearsTodaysCountsAndTheGrid()
    {
        var data = UnityDoDesSingle<GameDataManager>.Get;
        // Two adds of 400 leave the balance at 500. Subtract(false) counts one ad, as the totals
        // after the reset show.
        data.AddHb(400);
        data.AddHb(400);
        Assert.Equal(500, data.HbMoney);
        data.Subtract(false);
        GatherCore.GameCoreDataModel.SpeedUpNum = 3;

        InitConfigTool.Init(typeof(DailyResetAttribute), null);

        Assert.Equal(0, data.GameDataModel.DayLookAdSumNum);
        Assert.Equal(1, data.GameDataModel.AllLookAdSumNum);
        Assert.Equal(0, GatherCore.GameCoreDataModel.SpeedUpNum);
        data.AddHb(100);
        // Adding 100 after the reset is saved as 600, so the 500 limit does not hold after the
        // reset.
        Assert.Equal(600, JsonTool.Read<GameDataModel>().HbMoney);
    }
}
