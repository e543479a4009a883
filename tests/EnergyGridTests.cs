/*
 * Plays the twelve-cell gather grid on the main plane after a start and log-in, with server config
 * passed as JSON to set prices, wave contents and the daily speed-up cap. Cells reads GatherCore's
 * static model, so it reflects the game's live state. Tests click buttons by path, then let
 * delayed steps finish with Engine.Run or TestHost.Until. After that they check money, cell kinds,
 * and whether the grids view or the countdown view is active.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnergyGridTests
{
    public EnergyGridTests() => TestHost.Fresh();

    /// <summary>
    /// Resolved on each read, so after a reset or reload it returns whatever array GatherCore holds
    /// at that moment, which can be null.
    /// </summary>
    static GridItemEnum[] Cells => GatherCore.GameCoreDataModel.GatherDataModel.gridItemEnums;
    static GameObject Core => GameObject.Find("UIRoot/MainPlane/core");

    [Fact]
    public void TappingAGoldenAndAGreenCellPaysAConfiguredAmount()
    {
        // Golden cells pay 30 to 40 and green cells 50 to 60. The range checks use hi - 1, so the
        // upper bound of each configured pair is exclusive.
        using var server = TestHost.Server(@"{""newRoldenPriceConfig"":""30-40"",""newGreenPriceConfig"":""50-60""}");
        AwardTests.StartAndLogIn();
        foreach (var (kind, lo, hi) in new[] { (GridItemEnum.Rolden, 30, 40), (GridItemEnum.Green, 50, 60) })
        {
            // Takes the first cell of each kind; if a kind were absent, IndexOf would give -1 and
            // the button path would not be found.
            int cell = Array.IndexOf(Cells, kind), hb = UnityDoDesSingle<GameDataManager>.Get.HbMoney;
            AwardTests.Click($"UIRoot/MainPlane/core/grids/{cell}/get_button");
            int paid = int.Parse(GameObject.Find("UIRoot/GetGratherPanel/num_text").GetComponent<Text>().text);
            Assert.InRange(paid, lo, hi - 1);
            Assert.Equal(GridItemEnum.Null, Cells[cell]);
            AwardTests.Click("UIRoot/GetGratherPanel/get_button");
            AwardTests.Click("UIRoot/AwardPanel/kuang/getAward");
            // Runs half a second of frames before comparing the balance with the old balance plus
            // the amount shown.
            Engine.Run(0.5f);
            Assert.Equal(hb + paid, UnityDoDesSingle<GameDataManager>.Get.HbMoney);
        }
    }

    [Fact]
    public void GetAllCollectsEveryCellAndStartsTheCountdownThatADailyResetEnds()
    {
        // One wave with a 0.02 create time and 6 golden, 5 green and 1 red packet cells, 12 in
        // all.
        using var server = TestHost.Server(@"{""newGatherConfigModel"":{""GatherConfig"":[{""CreateTime"":0.02,""RoldenNum"":6,""GreenNum"":5,""RedpacketNum"":1}]}}");
        AwardTests.StartAndLogIn();
        AwardTests.Click("UIRoot/MainPlane/core/grids/getAll");
        Assert.All(Core.GetComponentsInChildren<HomeGridItem>(true), c => Assert.False(c.item_image.enabled));
        Assert.False(string.IsNullOrEmpty(GatherCore.GameCoreDataModel.NextHatchTime));
        Assert.True(Core.transform.Find("intervalParent").gameObject.activeSelf);
        Assert.False(Core.transform.Find("grids").gameObject.activeSelf);

        // After the daily reset, the grid array must stay the same object for two seconds, so a
        // reset during the countdown deals no new grid.
        GatherCore.DailyReset();
        var cells = Cells;
        Engine.Run(2);
        Assert.Same(cells, Cells);
    }

    [Fact]
    public void GetAllAfterTheLastCellWasTakenByHandStartsTheCountdownThatASecondStartBringsBack()
    {
        using var server = TestHost.Server();
        AwardTests.StartAndLogIn();
        AwardTests.Click("UIRoot/MainPlane/core/grids/11/get_button");
        // If cell 11 is still filled, the click opened HbNewAwardPanel, which is closed with its
        // back button before the rest is collected.
        if (Cells[11] != GridItemEnum.Null) AwardTests.Click("UIRoot/HbNewAwardPanel/back_button");
        AwardTests.Click("UIRoot/MainPlane/core/grids/getAll");
        Assert.True(Core.transform.Find("intervalParent").gameObject.activeSelf);
        Engine.Run(1);

        // Acts as a second start of the app. After the scene loads, the grid is null while the
        // countdown view is shown again.
        TestHost.Restart();
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        TestHost.Until(() => UnityDoDesSingle<GameDataManager>.Get.isone);
        Assert.Null(Cells);
        Assert.True(Core.transform.Find("intervalParent").gameObject.activeSelf);
    }

    [Fact]
    public void SpeedUpAfterAVideoGivesAFreshGridUntilTheDailyMax()
    {
        // Caps speed-ups at one a day. The second speed-up must be refused with the limit tooltip,
        // and the countdown must stay.
        using var server = TestHost.Server(@"{""DaySpeedUpNumMax"":1}");
        AwardTests.StartAndLogIn();
        AwardTests.Click("UIRoot/MainPlane/core/grids/getAll");
        AwardTests.Click("UIRoot/MainPlane/core/intervalParent/speedUp");
        // Waits for the video flow to count the speed-up and show the grid again, whose 12 cells
        // must all be filled.
        TestHost.Until(() => GatherCore.GameCoreDataModel.SpeedUpNum == 1 && Core.transform.Find("grids").gameObject.activeSelf);
        Assert.Equal(12, Cells.Count(c => c != GridItemEnum.Null));

        AwardTests.Click("UIRoot/MainPlane/core/grids/getAll");
        AwardTests.Click("UIRoot/MainPlane/core/intervalParent/speedUp");
        Engine.Run(1.5f);
        Assert.Equal(1, GatherCore.GameCoreDataModel.SpeedUpNum);
        Assert.Equal("今日超级加速以达到上限！", GameObject.Find("UIRoot/Tooltip/text").GetComponent<Text>().text);
        Assert.True(Core.transform.Find("intervalParent").gameObject.activeSelf);
    }

    [Fact]
    public void RedPacketCellPaysThroughTheSurprisePopupAndTheAwardPanel()
    {
        using var server = TestHost.Server();
        AwardTests.StartAndLogIn();
        // Both the cell and the balance are read before the click, so the later checks compare
        // against them.
        int cell = Array.IndexOf(Cells, GridItemEnum.Redpacket), hb = UnityDoDesSingle<GameDataManager>.Get.HbMoney;
        AwardTests.Click($"UIRoot/MainPlane/core/grids/{cell}/get_button");
        Assert.NotNull(GameObject.Find("UIRoot/HbNewAwardPanel/tooltop_go"));
        AwardTests.Click("UIRoot/HbNewAwardPanel/main_image/open");
        TestHost.Until(() => GameObject.Find("UIRoot/AwardPanel") != null);
        Assert.Equal(GridItemEnum.Null, Cells[cell]);
        Assert.Null(GameObject.Find("UIRoot/HbNewAwardPanel"));
        Assert.True(UnityDoDesSingle<GameDataManager>.Get.HbMoney > hb);
    }
}
