using System;
using System.IO;
using System.Reflection;
using AnyThinkAds.Api;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine, an empty save and the game's server on loopback, as the Player joins them.
/// </summary>
static class TestHost
{
    public static readonly int Port = int.TryParse(Environment.GetEnvironmentVariable("TEST_SERVER_PORT"), out int p) ? p : 18620;

    static TestHost()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", $"http://127.0.0.1:{Port}/");
        Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    }

    /// <summary>A new engine and an empty save, with GatherCore's start-up flags as a new process has them.</summary>
    public static void Fresh()
    {
        Restart();
        if (Directory.Exists(Engine.DataPath)) Directory.Delete(Engine.DataPath, true);
        Directory.CreateDirectory(Engine.DataPath);
    }

    /// <summary>A new engine on the same save, with GatherCore's start-up flags and the ad SDK's loaded ads as a new process has them.</summary>
    public static void Restart()
    {
        Engine.Reset();
        foreach (var flag in new[] { "isDailyReset", "NeedRest", "isInitGameData" })
            typeof(GatherCore).GetField(flag, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        foreach (object ads in new object[] { ATRewardedVideo.Instance, ATInterstitialAd.Instance, ATBannerAd.Instance, ATNativeAd.Instance })
            ((System.Collections.IDictionary)ads.GetType().BaseType.GetField("ready", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ads)).Clear();
    }

    /// <summary>The server stand-in with its config.json, the given keys replaced.</summary>
    public static GameServer Server(string overrides = "{}")
    {
        JsonData config = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")));
        foreach (var key in JsonMapper.ToObject(overrides).Keys) config[key] = JsonMapper.ToObject(overrides)[key];
        string path = Path.Combine(Engine.DataPath, "server-config.json");
        File.WriteAllText(path, config.ToJson());
        return GameServerHost.Start(Port, path);
    }

    /// <summary>A new player registered and signed in through WeChat with the code.</summary>
    public static void SignIn(string code)
    {
        HttpTool http = UnityDoDesSingle<HttpTool>.Get;
        bool done = false;
        http.Register(() => http.Wxbind(code, () => done = true));
        Until(() => done);
    }

    /// <summary>The next login: what the server keeps is read back.</summary>
    public static void SignInAgain()
    {
        bool done = false;
        UnityDoDesSingle<HttpTool>.Get.Login(() => done = true);
        Until(() => done);
    }

    public static void Until(Func<bool> done) => Assert.True(Engine.RunUntil(done, 20), "timed out");
}
