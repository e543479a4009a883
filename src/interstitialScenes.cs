/*
 * Loads and shows interstitial ads through the AnyThink (TopOn) interstitial API, using one
 * placement id held in a field for loading, the readiness check and showing. When
 * ATSDKManager.Get.TopOnOptimize_SW is on, each load first asks the Android class
 * com.sntech.ads.SNADS for the placement id, passing X1Config.InterstitialPlacementId, and keeps
 * what it returns. isReady starts a load whenever nothing is ready, and showInterstitialAd
 * registers a new InterstitialCallback just before each show. The callback reports shows and
 * clicks to HttpTool, and to the Android activity when the switch is on. A close or a failed show
 * reloads through ATSDKManager.Get.interstitial and then calls
 * AdManager.Get.CloseInterstitialAdFunc.
 */
using UnityEngine;
using AnyThinkAds.Api;
using System.Collections.Generic;

/// <summary>
/// Interstitial ad, loaded and shown through TopOn's interstitial API; its close hands back to AdManager.
/// </summary>
public class interstitialScenes : IAdLoad
{
    /// <summary>
    /// Starts as the configured id; once getPlacementId has run, the SNADS id stays here even if
    /// the switch is later turned off.
    /// </summary>
    string mPlacementId_interstitial_all = AdConfig.AT.InterstitialPosId;

    private void getPlacementId()
    {
        using AndroidJavaObject snads = new AndroidJavaObject("com.sntech.ads.SNADS");
        // The static Java method is called through the instance, and the using declaration
        // disposes that instance when the method returns.
        mPlacementId_interstitial_all = snads.CallStatic<string>("getInterstitialPlacementId", new object[] { X1Config.InterstitialPlacementId });
        Debug.Log("SNMediation获取到的插屏id" + mPlacementId_interstitial_all);
    }

    public void loadAd()
    {
        if (ATSDKManager.Get.TopOnOptimize_SW)
        {
            getPlacementId();
        }
        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_interstitial_all, new Dictionary<string, object>());
    }

    /// <summary>
    /// Like fullScene.isReady, starts a new load when no ad is ready.
    /// </summary>
    public bool isReady()
    {
        // Only checks; a true result starts no new load.
        bool ready = ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_interstitial_all);
        Debug.Log("Developer isReady interstitial...." + ready);
        if (!ready)
        {
            // The load is asynchronous, so this call still answers false, and the caller has to
            // ask again later.
            loadAd();
        }
        return ready;
    }

    public void showInterstitialAd()
    {
        // Setting the listener before every show replaces any earlier one, so the callbacks of
        // this show reach a fresh InterstitialCallback.
        ATInterstitialAd.Instance.setListener(new InterstitialCallback());
        ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_interstitial_all);
    }

    class InterstitialCallback : ATInterstitialAdListener
    {
        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdClick :" + placementId);
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCClick", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "INTERSTITIAL" });
            }
            // Type 3 marks the interstitial here; the feed ad in nativeScenes sends 4. The int
            // cast drops the price's fraction, so 12.9 is sent as 12.
            HttpTool.Get.AdEvent(callbackInfo.id, "click", 3, callbackInfo.network_firm_id.ToString(), callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);
        }

        public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdShow :" + placementId);
            if (ATSDKManager.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCShow", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "INTERSTITIAL" });
                // This call passes the price without the int cast that AdEvent gets.
                Tool.GetActivity().Call("SNCCTopOnShow", new object[] { callbackInfo.network_firm_id, "INTERSTITIAL", callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price });
            }
            HttpTool.Get.AdEvent(callbackInfo.id, "view", 3, callbackInfo.network_firm_id.ToString(), callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);
        }

        /// <summary>
        /// Reloads for the next show, then AdManager runs its follow-ups and resumes the full-screen rotation.
        /// </summary>
        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdClose :" + placementId);
            // The reload is started before AdManager's follow-ups, so the next interstitial is
            // already loading when the rotation resumes.
            ATSDKManager.Get.interstitial.loadAd();
            AdManager.Get.CloseInterstitialAdFunc();
        }

        /// <summary>
        /// A show that fails ends like a close, so the paused rotation resumes.
        /// </summary>
        public void onInterstitialAdFailedToShow(string placementId)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
            // onInterstitialAdClose never reads callbackInfo, so passing null causes no
            // dereference there.
            onInterstitialAdClose(placementId, null);
        }

        public void onInterstitialAdLoad(string placementId)
        {
            Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);
        }

        public void onInterstitialAdLoadFail(string placementId, string code, string message)
        {
            // A failed load is only logged; nothing retries it until the next isReady or close.
            Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo) { }

        public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo) { }

        public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message) { }
    }
}
