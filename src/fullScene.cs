/*
 * Wraps the TopOn interstitial API for a full-screen placement. When TopOnOptimize_SW is on,
 * loadFullSceneAd first replaces the shared placement id through the Android SNADS class, then
 * requests an ad. isReady and showFullSceneAd query that same id and start a new load whenever no
 * ad is ready. FullSceneCallback is set just before each show. It reports impressions and clicks
 * to the Android activity and HttpTool, and on close it requests the next ad and notifies
 * AdManager.
 */
using UnityEngine;
using AnyThinkAds.Api;
using System.Collections.Generic;
using Lorlaro.Netframe.Utility;

public class fullScene:IAdLoad
{
    #region full
    /// <summary>
    /// Static, so all instances share one id. The constructor overwrites it, and getPlacementId may
    /// replace it on each load.
    /// </summary>
    static string mPlacementId_fullScene_all= "YOUR_TOPON_FULLSCREEN_PLACEMENT_ID";
    /// <summary>
    /// Static and regenerated on every load request, so it holds the value from the most recent
    /// load by any instance.
    /// </summary>
    private static string uuid;

    private void getPlacementId()
    {
        using AndroidJavaObject snads = new AndroidJavaObject("com.sntech.ads.SNADS");
        // The full-screen slot is resolved through the interstitial lookup, seeded with
        // X1Config.FullScreenPlacementId; the Java object is disposed when the method returns.
        mPlacementId_fullScene_all = snads.CallStatic<string>("getInterstitialPlacementId", new object[] { X1Config.FullScreenPlacementId });
        Debug.Log("SNMediation获取到的全屏id" + mPlacementId_fullScene_all);
    }

    public fullScene()
    {
        // Creating a second instance resets any id already resolved by getPlacementId until its
        // next load.
        mPlacementId_fullScene_all = "YOUR_TOPON_PLACEMENT_ID";
    }


    /// <summary>
    /// IAdLoad entry point, called from ATSDKManager's initAction.
    /// </summary>
    public void loadAd()
    {
        loadFullSceneAd();
    }
    public void loadFullSceneAd()
    {

        Dictionary<string, object> mFullSceneLocalExtra = new Dictionary<string, object>();
        mFullSceneLocalExtra.Add("UseRewardedVideoAsInterstitial", "0");


        if (ATSDKManager.Get.TopOnOptimize_SW)
        {
            // Resolving before the request means the load, and later readiness checks, use the
            // returned id.
            getPlacementId();
        }

        uuid = UniqueNumber.UniqueGuidNumber();

        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_fullScene_all, mFullSceneLocalExtra);

    }

    public bool isReady()
    {
        bool ready = ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_fullScene_all);
        Debug.Log("Developer isReady fullScene...." + ready);
        // isReady has a side effect: each false result sends another load request, so polling it
        // issues one request per call.
        if (!ready)
        {
            loadFullSceneAd();
        }
        return ready;
    }

    public bool showFullSceneAd()
    {
        if (isReady())
        {
            // Setting the listener just before showing routes this show's callbacks to
            // FullSceneCallback, even if another listener was set on ATInterstitialAd.Instance
            // earlier.
            ATInterstitialAd.Instance.setListener(new FullSceneCallback());
            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_fullScene_all);
            return true;
        }
        loadFullSceneAd();
        Debug.Log("Developer 全屏没有加载完成 ....");
        return false;
    }

    class FullSceneCallback : ATInterstitialAdListener
    {
        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onFullSceneAdClick :" + placementId + "->" +
                      AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // Activity forwarding depends on TopOnOptimize_SW; the HttpTool report below is sent
            // either way.
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCClick", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "INTERSTITIAL" });
                Debug.Log("发送了 新的平台的点击消息" + callbackInfo.network_placement_id);
            }
            // Event type 5 marks full-screen. As with banners, the price is reported in whole
            // units.
            HttpTool.Get.AdEvent(callbackInfo.id, "click", 5, callbackInfo.network_firm_id.ToString(),callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);

        }

        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onFullSceneAdClose :" + placementId + "->" +
                      AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // The callback has no reference to its owner, so it reloads through
            // ATSDKManager.Get.fullScene, which exists only after LoadAllAd. The next request
            // starts before AdManager is told the ad closed.
            ATSDKManager.Get.fullScene.loadFullSceneAd();
           AdManager.Get.CloseFullScreenAdFunc();
        }

        public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onFullSceneAdEndPlayingVideo :" + placementId + "->" +
                      AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
        }

        public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onFullSceneAdFailedToPlayVideo :" + placementId + "--code:" + code +
                      "--msg:" + message);
        }

        public void onInterstitialAdLoad(string placementId)
        {
            Debug.Log("Developer callback onFullSceneAdLoad :" + placementId);
        }

        public void onInterstitialAdLoadFail(string placementId, string code, string message)
        {
            // Failures are only logged and not retried here, so the next request comes from
            // isReady, showFullSceneAd or a close.
            Debug.Log("Developer callback onFullSceneAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onFullSceneAdShow :" + placementId + "->" +
                      AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCShow", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "INTERSTITIAL" });
                // SNCCTopOnShow receives adsource_price unrounded, while HttpTool below gets it
                // truncated to int.
                Tool.GetActivity().Call("SNCCTopOnShow", new object[] { callbackInfo.network_firm_id, "INTERSTITIAL", callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price });
                Debug.Log("发送了 新的平台的展示消息" + callbackInfo.network_placement_id);
            }
            HttpTool.Get.AdEvent(callbackInfo.id, "view", 5,callbackInfo.network_firm_id.ToString(),callbackInfo.network_placement_id.ToString(),  (int)callbackInfo.adsource_price);

        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onFullSceneAdStartPlayingVideo :" + placementId + "->" +
                      AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
        }

        public void onInterstitialAdFailedToShow(string placementId)
        {
            Debug.Log("Developer callback onFullSceneAdFailedToShow :" + placementId);
        }
    }


    #endregion
}
