// Stand-in for the TopOn (AnyThinkAds) ad SDK's Unity API (AnyThinkAds.Api): rewarded video, interstitial, banner and
// native ads over a plain stand-in ad network. A load fills two frames later (Engine.OnFrame) and reports through the
// listener; a show reports on the next frame, in the order the SDK calls back, and uses up the loaded ad. The ad info
// comes from settings: env TOPON_FIRM_ID (network firm id, default 15), TOPON_ECPM (price, may have a fractional part, default 100);
// TOPON_SKIP_VIDEO=1: the player closes rewarded videos before they end.
// Every SDK call is logged through Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public class ATSDKAPI
    {
        public static void initSDK(string appId, string appKey) => ATNetwork.Log($"ATSDKAPI.initSDK({appId}, {appKey})");
        public static void setLogDebug(bool isDebug) => ATNetwork.Log($"ATSDKAPI.setLogDebug({isDebug})");
    }

    /// <summary>The stand-in ad network: callbacks on later frames, the info of a filled ad, the log.</summary>
    static class ATNetwork
    {
        static readonly List<(int due, Action run)> queue = new List<(int, Action)>();
        static int frame;

        static ATNetwork()
        {
            // The count moves after the due calls run, so a call made during a frame is due on a later frame.
            Engine.OnFrame += () =>
            {
                var due = queue.FindAll(q => q.due <= frame);
                queue.RemoveAll(q => q.due <= frame);
                foreach (var q in due)
                    try { q.run(); } catch (Exception e) { Debug.LogError(e); }
                frame++;
            };
        }

        internal static void Later(int frames, Action run) => queue.Add((frame + frames, run));

        internal static int Setting(string name, int def) => Environment.GetEnvironmentVariable(name) is string s && s != "" ? int.Parse(s) : def;

        internal static ATCallbackInfo Fill(string placementId)
        {
            int firm = Setting("TOPON_FIRM_ID", 15);
            var d = new JsonData();
            d["id"] = Guid.NewGuid().ToString("N");
            d["adunit_id"] = placementId;
            d["network_firm_id"] = firm;
            d["adsource_id"] = firm + "_" + placementId;
            d["network_placement_id"] = "slot_" + placementId;
            d["adsource_price"] = double.Parse(Environment.GetEnvironmentVariable("TOPON_ECPM") is string e && e != "" ? e : "100", CultureInfo.InvariantCulture);
            return new ATCallbackInfo(d.ToJson());
        }

        internal static string Json(object o) => o == null ? "null" : JsonMapper.ToJson(o);

        internal static void Log(string line) => Debug.Log("[TopOn] " + line);
    }

    /// <summary>What every ad format shares: per placement the ad being loaded or the loaded one, and one listener
    /// (callbacks go to the listener set when they are delivered).</summary>
    public abstract class ATAdBase<TListener> where TListener : class
    {
        readonly Dictionary<string, ATCallbackInfo> ready = new Dictionary<string, ATCallbackInfo>();
        readonly HashSet<string> loading = new HashSet<string>();
        TListener listener;

        string Name => GetType().Name + ".";

        public void setListener(TListener listener)
        {
            ATNetwork.Log($"{Name}setListener({listener?.GetType().Name})");
            this.listener = listener;
        }

        /// <summary>JSON {"isLoading":bool,"isReady":bool,"adInfo":"(the loaded ad's info as a JSON string)"}.</summary>
        public string checkAdStatus(string placementId)
        {
            var j = new JsonData();
            j["isLoading"] = loading.Contains(placementId);
            j["isReady"] = ready.TryGetValue(placementId, out var ad);
            if (ad != null) j["adInfo"] = ad.json;
            ATNetwork.Log($"{Name}checkAdStatus({placementId}) -> {j.ToJson()}");
            return j.ToJson();
        }

        protected void Load(string call, string placementId, object extra, Action<TListener, string> loaded)
        {
            ATNetwork.Log($"{Name}{call}({placementId}, {ATNetwork.Json(extra)})");
            loading.Add(placementId);
            ATNetwork.Later(2, () =>
            {
                loading.Remove(placementId);
                ready.TryAdd(placementId, ATNetwork.Fill(placementId));
                ATNetwork.Log($"{Name}{call}: {placementId} filled");
                if (listener != null) loaded(listener, placementId);
            });
        }

        protected bool Ready(string call, string placementId)
        {
            bool r = ready.ContainsKey(placementId);
            ATNetwork.Log($"{Name}{call}({placementId}) -> {r}");
            return r;
        }

        /// <summary>Takes the loaded ad for a show (null, logged, when none is loaded).</summary>
        protected ATCallbackInfo Take(string call, string placementId, string at = null)
        {
            ready.Remove(placementId, out var ad);
            ATNetwork.Log($"{Name}{call}({placementId}{(at == null ? "" : ", " + at)})" + (ad == null ? " -> no ad loaded" : ""));
            return ad;
        }

        /// <summary>Calls the listener on the next frame.</summary>
        protected void Call(Action<TListener> callback) =>
            ATNetwork.Later(1, () => { if (listener != null) callback(listener); });
    }

    public class ATRewardedVideo : ATAdBase<ATRewardedVideoListener>
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        public void loadVideoAd(string placementId, Dictionary<string, string> extra) =>
            Load("loadVideoAd", placementId, extra, (l, p) => l.onRewardedVideoAdLoaded(p));

        public bool hasAdReady(string placementId) => Ready("hasAdReady", placementId);

        /// <summary>Plays the loaded video: start, reward, end, closed (isReward true), or with TOPON_SKIP_VIDEO=1 start,
        /// closed (isReward false); or play-fail when none is loaded.</summary>
        public void showAd(string placementId)
        {
            var ad = Take("showAd", placementId);
            if (ad == null) { Call(l => l.onRewardedVideoAdPlayFail(placementId, "-1", "no ad loaded")); return; }
            bool skip = ATNetwork.Setting("TOPON_SKIP_VIDEO", 0) == 1;
            Call(l => l.onRewardedVideoAdPlayStart(placementId, ad));
            if (!skip) Call(l => l.onReward(placementId, ad));
            if (!skip) Call(l => l.onRewardedVideoAdPlayEnd(placementId, ad));
            Call(l => l.onRewardedVideoAdPlayClosed(placementId, !skip, ad));
        }
    }

    public class ATInterstitialAd : ATAdBase<ATInterstitialAdListener>
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();

        public void loadInterstitialAd(string placementId, Dictionary<string, object> extra) =>
            Load("loadInterstitialAd", placementId, extra, (l, p) => l.onInterstitialAdLoad(p));

        public bool hasInterstitialAdReady(string placementId) => Ready("hasInterstitialAdReady", placementId);

        /// <summary>Shows the loaded ad: show, video start, video end, close; or failed-to-show when none is loaded.</summary>
        public void showInterstitialAd(string placementId)
        {
            var ad = Take("showInterstitialAd", placementId);
            if (ad == null) { Call(l => l.onInterstitialAdFailedToShow(placementId)); return; }
            Call(l => l.onInterstitialAdShow(placementId, ad));
            Call(l => l.onInterstitialAdStartPlayingVideo(placementId, ad));
            Call(l => l.onInterstitialAdEndPlayingVideo(placementId, ad));
            Call(l => l.onInterstitialAdClose(placementId, ad));
        }
    }

    public class ATBannerAd : ATAdBase<ATBannerAdListener>
    {
        public static readonly ATBannerAd Instance = new ATBannerAd();

        public void loadBannerAd(string placementId, Dictionary<string, object> extra) =>
            Load("loadBannerAd", placementId, extra, (l, p) => l.onAdLoad(p));

        /// <summary>Shows the loaded banner at rect (impression on the next frame).</summary>
        public void showBannerAd(string placementId, ATRect rect)
        {
            var ad = Take("showBannerAd", placementId, ATNetwork.Json(rect));
            if (ad != null) Call(l => l.onAdImpress(placementId, ad));
        }

        /// <summary>Shows again the banner hidden by hideBannerAd.</summary>
        public void showBannerAd(string placementId) => ATNetwork.Log($"ATBannerAd.showBannerAd({placementId})");
        public void hideBannerAd(string placementId) => ATNetwork.Log($"ATBannerAd.hideBannerAd({placementId})");
        public void cleanBannerAd(string placementId) => ATNetwork.Log($"ATBannerAd.cleanBannerAd({placementId})");
    }

    public class ATNativeAd : ATAdBase<ATNativeAdListener>
    {
        public static readonly ATNativeAd Instance = new ATNativeAd();

        public void loadNativeAd(string placementId, Dictionary<string, object> extra) =>
            Load("loadNativeAd", placementId, extra, (l, p) => l.onAdLoaded(p));

        public bool hasAdReady(string placementId) => Ready("hasAdReady", placementId);

        /// <summary>Shows the loaded ad in the view (impression on the next frame).</summary>
        public void showNativeAd(string placementId, ATNativeAdView view)
        {
            var ad = Take("showNativeAd", placementId, ATNetwork.Json(view.config.rect));
            if (ad != null) Call(l => l.onAdImpressed(placementId, ad));
        }

        public void cleanAdView(string placementId, ATNativeAdView view) => ATNetwork.Log($"ATNativeAd.cleanAdView({placementId})");
    }

    public class ATNativeConfig
    {
        public ATRect rect;
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;
        public ATNativeAdView(ATNativeConfig config) { this.config = config; }
    }

    public class ATSize
    {
        public int width, height;
        public bool usesPixel;
        public ATSize(int width, int height, bool usesPixel) { this.width = width; this.height = height; this.usesPixel = usesPixel; }
    }

    public class ATRect
    {
        public int x, y, width, height;
        public bool usesPixel;
        public ATRect(int x, int y, int width, int height, bool usesPixel)
        {
            this.x = x; this.y = y; this.width = width; this.height = height; this.usesPixel = usesPixel;
        }
    }

    public class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
    }

    /// <summary>The info of an ad, read from its JSON.</summary>
    public class ATCallbackInfo
    {
        public string id, adunit_id, adsource_id, network_placement_id;
        public int network_firm_id;
        public double adsource_price;
        internal readonly string json;

        public ATCallbackInfo(string json)
        {
            this.json = json;
            var d = JsonMapper.ToObject(json);
            string V(string k) => !d.ContainsKey(k) ? null : d[k].IsString ? (string)d[k] : d[k].ToJson();
            id = V("id");
            adunit_id = V("adunit_id");
            adsource_id = V("adsource_id");
            network_placement_id = V("network_placement_id");
            network_firm_id = int.Parse(V("network_firm_id") ?? "0");
            adsource_price = double.Parse(V("adsource_price") ?? "0", CultureInfo.InvariantCulture);
        }

        public Dictionary<string, object> toDictionary() => new Dictionary<string, object>
        {
            ["id"] = id, ["adunit_id"] = adunit_id, ["network_firm_id"] = network_firm_id, ["adsource_id"] = adsource_id,
            ["network_placement_id"] = network_placement_id, ["adsource_price"] = adsource_price,
        };
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
        void onInterstitialAdFailedToShow(string placementId);
    }

    public interface ATBannerAdListener
    {
        void onAdLoad(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpress(string placementId, ATCallbackInfo callbackInfo);
        void onAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefreshFail(string placementId, string code, string message);
        void onAdClose(string placementId);
        void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo);
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
        void onAdClicked(string placementId, ATCallbackInfo callbackInfo);
        void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo);
    }
}

namespace AnyThinkAds.ThirdParty.LitJson
{
    /// <summary>The SDK's bundled LitJson, handed on to LitJson.</summary>
    public static class JsonMapper
    {
        public static global::LitJson.JsonData ToObject(string json) => global::LitJson.JsonMapper.ToObject(json);
    }
}

namespace AnyThinkAds.ThirdParty.MiniJSON
{
    /// <summary>The SDK's bundled MiniJSON: writes an object (dictionaries, lists, numbers, strings) as JSON.</summary>
    public static class Json
    {
        public static string Serialize(object obj) => global::LitJson.JsonMapper.ToJson(obj);
    }
}
