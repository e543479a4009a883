using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadsTests
{
    public DownloadsTests() => TestHost.Fresh();

    static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void DownLoadInstallStoresTheServedBytesAndAsksToInstall()
    {
        using var server = TestHost.Server();
        string url = $"http://127.0.0.1:{TestHost.Port}/download/some.apk", installed = null;
        AndroidDevice.Handlers["InstallApk"] = a => installed = (string)a[0];
        UnityDoDesSingle<DownLoadTool>.Get.DownLoadInstall(url);
        TestHost.Until(() => installed != null);
        AndroidDevice.Handlers.Remove("InstallApk");

        Assert.Equal(Path.Combine(Application.persistentDataPath, "some.apk"), installed);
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
        TestHost.Until(() => tool.iconList != null && tool.iconList.All(t => t != null));
        var games = tool._recommendDataModel.data;
        Assert.Equal(games.Select(g => g.icon_url), tool.iconList.Select(t => t.name));
        Assert.True(menu.recommend.gameObject.activeSelf);

        Click("UIRoot/MenuPanel/recommend");
        var rows = GameObject.Find("UIRoot/RecommendPanel/GridPanent").GetComponentsInChildren<RecommendGrid>();
        var shown = games.Where(g => !g.name.Contains(Application.productName)).OrderBy(g => g.order).ToList();
        Assert.True(shown.Count < games.Count);
        Assert.Equal(shown.Select(g => g.name), rows.Select(r => r.name.text));
        Assert.Equal(shown.Select(g => tool.iconList[games.IndexOf(g)]), rows.Select(r => r.icon.texture));
    }
}
