/*
 * Runs start-up and login against the local server: registration, sign-in by code, data upload and
 * restore, version-forced updates, the restart notice and a full scene start. HttpTool's calls
 * finish later, so each step waits with TestHost.Until on a callback flag or a panel appearing.
 * Model reads GameDataManager's live model, while JsonTool.Read shows what was saved to disk.
 */
using LitJson;
using UnityEngine;
using Xunit;

public class StartTests
{
    public StartTests() => TestHost.Fresh();

    static HttpTool Http => UnityDoDesSingle<HttpTool>.Get;
    static GameDataModel Model => UnityDoDesSingle<GameDataManager>.Get.GameDataModel;

    [Fact]
    public void LoginChainSavesTheTokenAndAppliesServerData()
    {
        using var server = TestHost.Server(@"{""MaxCommonHbMoney"":777,""newRoldenPriceConfig"":""7-8""}");
        bool registered = false, signedIn = false;
        Http.Register(() => registered = true);
        TestHost.Until(() => registered);
        Http.Wxbind("code-a", () => signedIn = true);
        // Also waiting on the price list ensures the sign-in config has been applied, where 7-8
        // yields a single range.
        TestHost.Until(() => signedIn && GatherPrice.newRoldenPriceConfig.Count == 1);

        Assert.False(string.IsNullOrEmpty(Model.Token));
        Assert.Equal(Model.Token, JsonTool.Read<GameDataModel>().Token);
        Assert.Equal(777, UnityDoDesSingle<GameDataManager>.Get.MaxCommonHbMoney);
        Assert.Equal(new Vector2Int(7, 8), GatherPrice.newRoldenPriceConfig[0]);

        // What the game uploads comes back through [InitGameData] on the next sign-in.
        Http.UploadingGameData(new JsonData { ["CoreDate"] = JsonMapper.ToJson(new GameCoreDataModel { SpeedUpNum = 3 }) });
        Http.UpGuidin(1);
        Engine.Run(0.5f);
        // Replacing the model drops the local SpeedUpNum, so a 3 can only come from the server.
        GatherCore.GameCoreDataModel = new GameCoreDataModel();
        signedIn = false;
        Http.Login(() => signedIn = true);
        TestHost.Until(() => signedIn);
        Assert.Equal(3, GatherCore.GameCoreDataModel.SpeedUpNum);
        Assert.True(Model.IsFinishGuide);
    }

    [Fact]
    public void RefusedLoginFreesTheLoginButton()
    {
        using var server = TestHost.Server();
        bool registered = false;
        Http.Register(() => registered = true);
        TestHost.Until(() => registered);

        WXLoginPlane.IsLogin = true;
        // A refused code leaves no token and must clear IsLogin so the button can be used again.
        // Login with a bad token must clear it as well.
        Http.Wxbind("refused");
        TestHost.Until(() => !WXLoginPlane.IsLogin);
        Assert.True(string.IsNullOrEmpty(Model.Token));

        Model.Token = "not-a-token";
        WXLoginPlane.IsLogin = true;
        Http.Login();
        TestHost.Until(() => !WXLoginPlane.IsLogin);
    }

    [Fact]
    public void RefreshApkOpensUpdatePanelOnlyForAListedVersion()
    {
        using var server = TestHost.Server(@"{""needVersions"":""0.9.0_1.0.1"",""zcwzqDownLoadUrl"":""http://127.0.0.1/new.apk""}");
        // 1.0.0 is not in the underscore-separated needVersions list, so no update panel opens.
        // 1.0.1 is in it and opens the panel with the served download URL.
        System.Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "1.0.0");
        Http.RefreshApk();
        TestHost.Until(() => CoerceUpdate.DownLoadVersion == "0.9.0_1.0.1");
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("UIRoot/UpdatePanel"));

        System.Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "1.0.1");
        Http.RefreshApk();
        TestHost.Until(() => GameObject.Find("UIRoot/UpdatePanel") != null);
        Assert.Equal("http://127.0.0.1/new.apk", CoerceUpdate.DownLoadApkUrl);
        // Clears the variable so later tests see the default version.
        System.Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
    }

    [Fact]
    public void TheRestartNoticeShowsWhenThePlayerComesBackNotAtStart()
    {
        bool restarted = false;
        AndroidDevice.Handlers["ReStartApp"] = a => restarted = true;
        GameObject game = new GameObject("GameManager");
        // Each phase runs with its own needReStartApp value from a new server and three seconds of
        // frames, then stops that server.
        void Phase(int needReStartApp, System.Action act)
        {
            using var server = TestHost.Server($@"{{""needReStartApp"":{needReStartApp}}}");
            act();
            Engine.Run(3);
        }
        // The first start with the flag set does not restart. A return while it is 0 does not
        // either, a return with it at 1 does, and a further return does not restart again.
        Phase(1, () => game.AddComponent<GameManager>());
        Assert.False(restarted);
        Phase(0, () => game.SendMessage("OnApplicationFocus", true));
        Phase(1, () => game.SendMessage("OnApplicationFocus", true));
        Assert.True(restarted);
        restarted = false;
        Phase(1, () => game.SendMessage("OnApplicationFocus", true));
        Assert.False(restarted);
    }

    [Fact]
    public void GameStartsToTheHomeScreenAndLogsInWithTheSavedToken()
    {
        using var server = TestHost.Server();
        Engine.Scenes[1] = () => new GameObject("GameManager").AddComponent<GameManager>();
        // The fake WXLogin answers by sending code-start to the object and method named in its
        // arguments.
        AndroidDevice.Handlers["WXLogin"] = a => { GameObject.Find((string)a[0]).SendMessage((string)a[1], "code-start"); return null; };
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        TestHost.Until(() => GameObject.Find("UIRoot/WXLoginPlane/login") != null);
        // The home screen is already built beneath the login view, with the level text checked
        // there.
        Assert.Equal("第1关", GameObject.Find("UIRoot/MainPlane/upmenu/levelGrade_text").GetComponent<UnityEngine.UI.Text>().text);

        GameObject.Find("UIRoot/WXLoginPlane/login").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        TestHost.Until(() => GameObject.Find("UIRoot/WXLoginPlane") == null && GameObject.Find("UIRoot/OpenHbPanel") != null);
        string token = Model.Token;

        // A second start: the saved token signs in, no login view.
        Engine.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Tick(0.01f);
        TestHost.Until(() => UnityDoDesSingle<GameDataManager>.Get.isone);
        Assert.Equal(token, Model.Token);
        Assert.Null(GameObject.Find("UIRoot/WXLoginPlane"));
    }
}
