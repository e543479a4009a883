/*
 * Drives the download task, the APK download and the recommend list through their singletons and
 * panels, with a local test server answering the web calls. Each test starts from TestHost.Fresh
 * and opens a server scoped by using. It then clicks buttons by hierarchy path and checks the
 * singletons' flags, the saved JSON and the sprites the panels show.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadsTests
{
    public DownloadsTests() => TestHost.Fresh();

    /// <summary>
    /// Looks the object up by its full path and invokes the Button's click listeners directly, so
    /// no event system or raycast is involved. It throws if the path is not in the scene.
    /// </summary>
    static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void DownloadTaskGoesFromStartToInstalledToClaimedAndStopsAtFiveADay()
    {
        using var server = TestHost.Server();
        UnityDoDesSingle<AdManager>.Get.InitializeAllAd();
        DownLoadTaskTool tool = UnityDoDesSingle<DownLoadTaskTool>.Get;
        DownLoadTaskPanel panel = UnityDoDesSingle<UIManager>.Get.OpenUI<DownLoadTaskPanel>();
        Click("UIRoot/DownLoadTaskPanel/start");
        Assert.True(UnityDoDesSingle<AdManager>.Get.isDownLoadTask);

        // The first focus comes with no install flag on the fake device, so the task stays
        // unaccomplished. The second comes with IsInstallTaskApp set, which marks it done and
        // switches the start button to the get sprite.
        tool.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.False(tool.IsAccomplish);
        AndroidDevice.Settings["IsInstallTaskApp"] = true;
        tool.gameObject.SendMessage("OnApplicationFocus", true);
        AndroidDevice.Settings.Remove("IsInstallTaskApp");
        Assert.True(tool.IsAccomplish);
        Assert.Same(panel.get, panel.start.GetComponent<Image>().sprite);

        // Clicking start again while the task is accomplished claims it. The flag clears, the
        // saved count becomes 1, the balance equals AwardHbMoney, and the tooltip count is 5 - 1 =
        // 4.
        Click("UIRoot/DownLoadTaskPanel/start");
        Assert.False(tool.IsAccomplish);
        Assert.Equal(1, JsonTool.Read<GameDataModel>().AccomplishDownLoadTaskNum);
        Assert.Equal(tool.AwardHbMoney, UnityDoDesSingle<GameDataManager>.Get.HbMoney);
        Assert.Equal("今日剩余4次", panel.tooltip.text);
        Assert.Same(panel.s, panel.start.GetComponent<Image>().sprite);

        // With the count forced to the cap of 5 and the ad flag reset, a click on start must not
        // set isDownLoadTask again.
        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum = 5;
        UnityDoDesSingle<AdManager>.Get.isDownLoadTask = false;
        Click("UIRoot/DownLoadTaskPanel/start");
        Assert.False(UnityDoDesSingle<AdManager>.Get.isDownLoadTask);
    }

    [Fact]
    public void DownLoadInstallStoresTheServedBytesAndAsksToInstall()
    {
        using var server = TestHost.Server();
        string url = $"http://127.0.0.1:{TestHost.Port}/download/some.apk", installed = null;
        AndroidDevice.Handlers["InstallApk"] = a => installed = (string)a[0];
        UnityDoDesSingle<DownLoadTool>.Get.DownLoadInstall(url);
        // Polls until the fake InstallApk handler has been called; its first argument is the path
        // the tool asks to install.
        TestHost.Until(() => installed != null);
        AndroidDevice.Handlers.Remove("InstallApk");

        Assert.Equal(Path.Combine(Application.persistentDataPath, "some.apk"), installed);
        // Fetches the same URL again and compares the bytes, so the file on disk must hold exactly
        // what the server serves.
        var served = new WWW(url);
        TestHost.Until(() => served.isDone);
        Assert.Equal(served.bytes, File.ReadAllBytes(installed));
    }

    [Fact]
    public void RecommendListFillsIconsByIndexAndLeavesOutTheGameItself()
    {
        using var server = TestHost.Server();
        GameManager.IsGoMain = true;
        MenuPanel menu = UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>();
        RecommendTool tool = UnityDoDesSingle<RecommendTool>.Get;
        tool.InitWebData();
        // Waits until every icon slot is filled. Each texture is named after its icon_url, which
        // lets the next assertion match icons to games by index.
        TestHost.Until(() => tool.iconList != null && tool.iconList.All(t => t != null));
        var games = tool._recommendDataModel.data;
        Assert.Equal(games.Select(g => g.icon_url), tool.iconList.Select(t => t.name));
        Assert.True(menu.recommend.gameObject.activeSelf);

        Click("UIRoot/MenuPanel/recommend");
        var rows = GameObject.Find("UIRoot/RecommendPanel/GridPanent").GetComponentsInChildren<RecommendGrid>();
        // The panel should list the games whose name does not contain the product name, sorted by
        // order. The Count check proves the served data includes the game itself, so the filter is
        // really exercised.
        var shown = games.Where(g => !g.name.Contains(Application.productName)).OrderBy(g => g.order).ToList();
        Assert.True(shown.Count < games.Count);
        Assert.Equal(shown.Select(g => g.name), rows.Select(r => r.name.text));
        // Icons are looked up by each game's index in the unfiltered data, not by its row, so
        // filtering must not shift the icon a row shows.
        Assert.Equal(shown.Select(g => tool.iconList[games.IndexOf(g)]), rows.Select(r => r.icon.texture));
    }
}
