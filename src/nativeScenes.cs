/*
 * Loads, shows and removes a native (feed) ad through the AnyThink native API, holding the
 * placement id and the one ATNativeAdView currently on screen. Each loadAd registers a new
 * NativeCallback before loading and, when TopOnOptimize_SW is on, first takes the placement id
 * from com.sntech.ads.SNADS. showNative replaces any view on screen with a new one sized from the
 * screen, and cleanView removes that view and starts the next load. get reads the loaded ad's
 * network from checkAdStatus. Impressions and clicks are reported to HttpTool with type 4, and the
 * close button goes through ATSDKManager.Get.nativeScenes.cleanView.
 */
using UnityEngine;
using AnyThinkAds.Api;
using System.Collections.Generic;

/// <summary>
/// Feed (native) ad, loaded and shown through TopOn's native API at the positions AdManager names.
/// </summary>
public class nativeScenes : IAdLoad
{
    string mPlacementId_native_all = AdConfig.AT.FeePosId;
    /// <summary>
    /// Null whenever no feed ad is on screen; cleanView relies on this to skip its work.
    /// </summary>
    ATNativeAdView nativeAdView;

    private void getPlacementId()
    {
        using AndroidJavaObject snads = new AndroidJavaObject("com.sntech.ads.SNADS");
        mPlacementId_native_all = snads.CallStatic<string>("getNativePlacementId", new object[] { X1Config.NativePlacementId });
        Debug.Log("SNMediation获取到的信息流id" + mPlacementId_native_all);
    }

    public void loadAd()
    {
        if (ATSDKManager.Get.TopOnOptimize_SW)
        {
            getPlacementId();
        }
        ATNativeAd.Instance.setListener(new NativeCallback());
        ATNativeAd.Instance.loadNativeAd(mPlacementId_native_all, new Dictionary<string, object>());
    }

    /// <summary>
    /// showEnum as for the banner: 0 主页 and 2 弹窗 at the bottom, 1 结算 lower middle. Not ready: loads and answers false.
    /// </summary>
    public bool showNative(int showEnum)
    {
        if (!ATNativeAd.Instance.hasAdReady(mPlacementId_native_all))
        {
            loadAd();
            // False means nothing was shown, and the load just started is what a later call will
            // find ready.
            return false;
        }
        // Any earlier view is removed first, which also starts a new load while this ad is shown.
        cleanView();
        int height = Screen.height / 3;
        // With a screen height of 1920, the height is 640; showEnum 1 gives y = 1920 - 768 = 1152,
        // ending at 1792, and any other value gives y = 1280, ending at 1920.
        int y = showEnum == 1 ? (int)(Screen.height - (Screen.height / 2.5f)) : Screen.height - height;
        // The view is always the full screen width, starting at x = 0.
        nativeAdView = new ATNativeAdView(new ATNativeConfig { rect = new ATRect(0, y, Screen.width, height, true) });
        ATNativeAd.Instance.showNativeAd(mPlacementId_native_all, nativeAdView);
        return true;
    }

    /// <summary>
    /// Removes the shown feed ad and loads the next one.
    /// </summary>
    public void cleanView()
    {
        if (nativeAdView == null)
        {
            return;
        }
        ATNativeAd.Instance.cleanAdView(mPlacementId_native_all, nativeAdView);
        // The field is cleared before loading, so a second cleanView returns early instead of
        // cleaning the same view twice.
        nativeAdView = null;
        loadAd();
    }

    /// <summary>
    /// The network of the loaded ad; Null when none is loaded.
    /// </summary>
    public AdPlatform get()
    {
        var jsonData = LitJson.JsonMapper.ToObject(ATNativeAd.Instance.checkAdStatus(mPlacementId_native_all));
        // checkAdStatus answers with a JSON string, and only one that carries adInfo names a
        // network.
        if (!jsonData.ContainsKey("adInfo"))
        {
            return AdPlatform.Null;
        }
        // The adInfo JSON is parsed again as ATCallbackInfo only to reach network_firm_id, which
        // ATSDKManager.GetAdType maps to an AdPlatform.
        return ATSDKManager.GetAdType(new ATCallbackInfo(jsonData["adInfo"].ToString()).network_firm_id);
    }

    class NativeCallback : ATNativeAdListener
    {
        public void onAdLoaded(string placementId)
        {
            Debug.Log("Developer callback onNativeAdLoaded :" + placementId);
        }

        public void onAdLoadFail(string placementId, string code, string message)
        {
            // A failed load is only logged; the next showNative that finds nothing ready starts
            // another.
            Debug.Log("Developer callback onNativeAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onNativeAdImpressed :" + placementId);
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCShow", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "NATIVE" });
                Tool.GetActivity().Call("SNCCTopOnShow", new object[] { callbackInfo.network_firm_id, "NATIVE", callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price });
            }
            HttpTool.Get.AdEvent(callbackInfo.id, "view", 4, callbackInfo.network_firm_id.ToString(), callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);
        }

        public void onAdClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onNativeAdClicked :" + placementId);
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCClick", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "NATIVE" });
            }
            HttpTool.Get.AdEvent(callbackInfo.id, "click", 4, callbackInfo.network_firm_id.ToString(), callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);
        }

        public void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onNativeAdCloseButtonClicked :" + placementId);
            // The callback holds no reference to the nativeScenes that created it, so it clears
            // the view through the shared instance on ATSDKManager.
            ATSDKManager.Get.nativeScenes.cleanView();
        }
    }
}
