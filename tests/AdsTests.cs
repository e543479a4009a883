/*
 * Drives AdManager end to end. The constructor resets the host and makes the player new and
 * online. Most tests then start the local server, sign in and wait until every ad position reports
 * ready. They trigger shows and check three things: payouts, GameDataModel's daily counters, and
 * UI text or logged SDK lines. Tests that change process-wide settings put them back before
 * returning: environment variables, the Console writer, AdConfig caps and
 * EcpmDataManager.jsondata.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AnyThinkAds.Api;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so this reset runs before every test. createDay 0
    /// is the player's first day, by the same count that makes createDay 5 day 6 in the red-package
    /// test.
    /// </summary>
    public AdsTests()
    {
        TestHost.Fresh();
        GameManager.createDay = 0;
        GameManager.IsHaveWifi = true;
    }

    static AdManager Ads => UnityDoDesSingle<AdManager>.Get;
    static GameDataModel Model => UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>A signed-in player with the home UIRoot and every ad loaded, as GameManager.Start leaves them.</summary>
    static void Start()
    {
        // The UIRoot getter is read only for its side effect, so the home UI exists before the ads
        // initialise.
        TestHost.SignIn("code-ads");
        _ = UnityDoDesSingle<UIManager>.Get.UIRoot;
        Ads.InitializeAllAd();
        // The rewarded video is not part of this wait; Watch waits for it separately before each
        // show.
        TestHost.Until(() => ATNativeAd.Instance.hasAdReady("Native") && ATInterstitialAd.Instance.hasInterstitialAdReady("FullScreen")
            && ATInterstitialAd.Instance.hasInterstitialAdReady("Interstitial") && UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.adReady());
    }

    /// <summary>
    /// award starts at -1, so any payout, even 0, ends the wait. The fake amount the callback also
    /// gets is dropped.
    /// </summary>
    static float Watch(Action<Action<float, float>> show)
    {
        float award = -1;
        TestHost.Until(() => ATRewardedVideo.Instance.hasAdReady("RewardVideo"));
        show((a, f) => award = a);
        TestHost.Until(() => award >= 0);
        return award;
    }

    [Fact]
    public void RewardedVideoPaysTheServersAmountsAndSyncsTheCounts()
    {
        using var server = TestHost.Server();
        Start();
        // A local count of 7 is set so that the value of 1 asserted below can only come from the
        // server's count.
        Model.DayLookAdSumNum = 7;
        float award = -1, fake = -1;
        Ads.ShowRewardAd((a, f) => { award = a; fake = f; });
        TestHost.Until(() => award >= 0);

        // ecpm 100 x 3.5 for the day's first video, a tenth of it fake.
        Assert.Equal((350f, 35f), (award, fake));
        Assert.Equal((1, 1), (Model.DayLookAdSumNum, Model.AllLookAdSumNum));
        Assert.Equal((350, 35f), (UnityDoDesSingle<GameDataManager>.Get.HbMoney, UnityDoDesSingle<GameDataManager>.Get.Gold));
        // The ecpm label shows the ecpm the payout was computed from.
        Assert.Equal("100", Text("UIRoot/ecmp/Text (2)/Text"));
        // One finished video moves the full-screen rotation index from 0 to 1.
        Assert.Equal(1, Ads.RewardShowFullScrenIndex);
    }

    [Fact]
    public void RewardLockRefusesASecondCallAndIsFreedAfterAFullOrSkippedVideo()
    {
        using var server = TestHost.Server();
        Start();
        int second = 0;
        // The second call comes while the first video is still pending. It is refused, and its
        // callback never runs, so second must still be 0 at the end.
        Assert.Equal(350, Watch(pay => { Ads.ShowRewardAd(pay); Ads.ShowRewardAd((a, f) => second++); }));

        // With this variable set the video counts as skipped. That pays nothing, shows the
        // watch-fully tooltip and frees the lock for the next call.
        Environment.SetEnvironmentVariable("TOPON_SKIP_VIDEO", "1");
        TestHost.Until(() => ATRewardedVideo.Instance.hasAdReady("RewardVideo"));
        Ads.ShowRewardAd((a, f) => second++);
        TestHost.Until(() => GameObject.Find("UIRoot/Tooltip") != null && Text("UIRoot/Tooltip/text") == "请完整观看激励视频");
        Environment.SetEnvironmentVariable("TOPON_SKIP_VIDEO", null);

        // The day's second paid video: 350 / (1 + 0.05).
        Assert.Equal(333, Watch(pay => Ads.ShowRewardAd(pay)));
        Assert.Equal(0, second);
    }

    [Fact]
    public void AdsWithAFractionalPriceAreReportedAndPaidAndTheSdkNeverGetsTheLoginToken()
    {
        using var server = TestHost.Server();
        var log = new StringWriter();
        var console = Console.Out;
        // The fractional price is used as 99: 99 x 3.5 is 346.5, kept as 346.
        Environment.SetEnvironmentVariable("TOPON_ECPM", "99.5");
        // Console output is captured so SDK calls and report events can be searched. The finally
        // block restores it even when an assertion fails.
        Console.SetOut(log);
        try
        {
            Start();
            // 99 x 3.5, the day's first video.
            Assert.Equal(346, Watch(pay => Ads.ShowRewardAd(pay)));
            Ads.ShowBanner();
            Ads.ShowInterstitialAd();
            Ads.ShowFeedAd();
            Ads.ShowFullScreenVideoAd();
            // Ad types: 1 rewarded video, 2 banner, 3 interstitial, 4 feed, 5 full screen.
            TestHost.Until(() => Enumerable.Range(1, 5).All(type => log.ToString().Contains($"\"evt_type\":\"view\",\"ad_type\":{type},")));
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("TOPON_ECPM", null);
        }
        // NotEmpty makes sure the token check below covers real lines rather than passing on an
        // empty set.
        var handedToSdks = log.ToString().Split('\n').Where(line => line.Contains("loadVideoAd(RewardVideo") || line.Contains("SNCCSetUserId"));
        Assert.NotEmpty(handedToSdks);
        Assert.DoesNotContain(handedToSdks, line => line.Contains(Model.Token));
    }

    [Fact]
    public void DownLoadTaskRewardShowsTheNextSwitchedOnPlatformsVideo()
    {
        using var server = TestHost.Server();
        // With this switched off, each Next moves to the other platform, so the order runs 1, 2,
        // 1.
        Ads.IsCsjDownLoadTaskCanShow = false;
        Start();
        var tool = UnityDoDesSingle<DownLoadTaskTool>.Get;
        Ads.ShowDownLoadTaskReward();
        Assert.Equal(1, tool.StartTaskPlatform);
        Ads.NextDownLoadTaskReward();
        Ads.ShowDownLoadTaskReward();
        Assert.Equal(2, tool.StartTaskPlatform);
        Ads.NextDownLoadTaskReward();
        Ads.ShowDownLoadTaskReward();
        Assert.Equal(1, tool.StartTaskPlatform);

        // YLB's video, loaded on the first touch, plays on the next and is paid like any video.
        TestHost.Until(() => ATRewardedVideo.Instance.hasAdReady(AdConfig.Ylb.RewardVideoPosId));
        Ads.ShowDownLoadTaskReward();
        // 350 is the same first-video payout the first test checks.
        TestHost.Until(() => UnityDoDesSingle<GameDataManager>.Get.HbMoney == 350);
    }

    [Fact]
    public void InterstitialOverItsCapDegradesToFeedAndBannerAndFeedOverItsCapToBanner()
    {
        using var server = TestHost.Server();
        // An interstitial cap of 0 and a feed cap of 1 force the fallbacks this test checks.
        AdConfig.newIntDayMax = 0;
        AdConfig.newFeeDayMax = 1;
        Start();
        Assert.Equal(AdPlatform.CSJ, Ads.GetFeePlatform());

        // The interstitial is over its cap, so it shows nothing itself: the feed and the banner
        // each count one instead.
        Ads.ShowInterstitialAd(true, false, true);
        Assert.Equal((0, 1, 1), (Model.intDayNum, Model.feeDayNum, Model.bannerDayNum));

        Ads.DisFeedAd();
        TestHost.Until(() => ATNativeAd.Instance.hasAdReady("Native") && UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.adReady());
        // The feed has now reached its cap of 1, so only the banner counts. The call still returns
        // true, and the native ad stays loaded for later.
        Assert.True(Ads.ShowFeedAd(2));
        Assert.Equal((1, 2), (Model.feeDayNum, Model.bannerDayNum));
        Assert.True(ATNativeAd.Instance.hasAdReady("Native"));
        // Both caps are set back to 40000 for the tests that follow.
        AdConfig.newIntDayMax = AdConfig.newFeeDayMax = 40000;
    }

    [Fact]
    public void HomeReturnsRotateInterstitialAndFullScreenAndTheTimerPausesWhileAnInterstitialPlays()
    {
        using var server = TestHost.Server();
        Start();
        // The timer is private, so it is read by reflection to check that it pauses.
        var timer = (CountDownTimer)typeof(AdManager).GetField("_FullScenecountDownTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ads);

        // An index of 5 makes the home return play the full-screen video and reset the rotation to
        // 0.
        Ads.RewardShowFullScrenIndex = 5;
        Ads.ShowHomeInterstitialAd();
        Assert.False(ATInterstitialAd.Instance.hasInterstitialAdReady("FullScreen"));
        Assert.Equal(0, Ads.RewardShowFullScrenIndex);

        // The next return shows nothing, and the one after plays an interstitial, which raises
        // intDayNum to 1.
        Ads.ShowHomeInterstitialAd();
        Assert.Equal(0, Model.intDayNum);
        Ads.ShowHomeInterstitialAd();
        Assert.Equal(1, Model.intDayNum);
        TestHost.Until(() => !ATInterstitialAd.Instance.hasInterstitialAdReady("Interstitial"));

        // It plays 30 s and closes; only the time after the close counts.
        float left = timer.GetTime();
        Engine.Tick(30);
        // The half second of slack on each bound covers the frame steps around the close.
        Assert.InRange(timer.GetTime(), left - 0.5f, left);
        Engine.Tick(10);
        Assert.InRange(timer.GetTime(), left - 10.5f, left - 9.5f);
        TestHost.Until(() => ATInterstitialAd.Instance.hasInterstitialAdReady("Interstitial"));
    }

    [Fact]
    public void RedPackageNumberIsTheLargerOfTheEcpmShareAndTheFloorFromTheConfig()
    {
        // With createDay 5 it is day 6. Init on an empty object leaves the built-in bands and
        // floors in use.
        GameManager.createDay = 5;
        InitConfigTool.Init(typeof(InitConfigAttribute), JsonMapper.ToObject("{}"));
        // Day 6, first video: 200 x 10 x 0.3 = 600 over the floor 260; 10 x 10 x 0.8 = 80 under it.
        Assert.Equal(600, EcpmDataManager.GetRedPackageNumber(200, 1));
        Assert.Equal(260, EcpmDataManager.GetRedPackageNumber(10, 1));
        // Between bands and past 299: 299.5 x 10 x 0.3; 350 x 10 x 0.2. No floor before the first video.
        Assert.Equal(898, EcpmDataManager.GetRedPackageNumber(299.5, 1));
        Assert.Equal(700, EcpmDataManager.GetRedPackageNumber(350, 1));
        Assert.Equal(600, EcpmDataManager.GetRedPackageNumber(200, 0));

        InitConfigTool.Init(typeof(InitConfigAttribute), JsonMapper.ToObject(@"{""EcpmDataManager"":{
            ""EcpmDivideInto_Arr"":[{""ecpmNumber"":""1-1000"",""newUserDivideInto"":""1"",""oldUserDivideInto"":""0.5""}],
            ""EcpmFloorOptionDay_Arr"":[{""dayNumber"":""1-1000000"",""EcpmFloorOption_Arr"":[{""lookVideoNumber"":""1-1000"",""option1RedPage"":400}]}]}}"));
        // The player counts as old on day 6, so the share is 0.5: 100 x 10 x 0.5 = 500. For an
        // ecpm of 60 the share is 300, under the configured floor of 400, so 400 is paid.
        Assert.Equal(500, EcpmDataManager.GetRedPackageNumber(100, 1));
        Assert.Equal(400, EcpmDataManager.GetRedPackageNumber(60, 1));
        // A fresh config object is put back so later tests don't read the one loaded above.
        EcpmDataManager.jsondata = new JosnEcpmDateManager();
    }
}
