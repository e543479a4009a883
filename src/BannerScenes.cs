using UnityEngine;
using AnyThinkAds.Api;
using Lorlaro.Netframe.Utility;
using System.Collections.Generic;
using System;

/// <summary>
/// Wraps a single TopOn banner placement: loading, showing, hiding and readiness checks.
/// </summary>
public class BannerScenes:IAdLoad
{

    #region Baner
    public string mPlacementId_banner_all = "";

    public BannerScenes()
    {
        mPlacementId_banner_all = "YOUR_TOPON_PLACEMENT_ID";
    }


    public void loadAd()
    {
        loadBannerAd();
    }
    /// <summary>
    /// Asks the Java class SNADS for a placement id, keyed by X1Config.BannerPlacementId, and
    /// overwrites the field. Show, hide, clean and status checks then all use that same id.
    /// </summary>
    private void getPlacementId()
    {
        using AndroidJavaObject snads = new AndroidJavaObject("com.sntech.ads.SNADS");
        mPlacementId_banner_all = snads.CallStatic<string>("getBannerPlacementId", new object[] { X1Config.BannerPlacementId });
        Debug.Log("SNMediation获取到的Bannerid" + mPlacementId_banner_all);
    }

    public void loadBannerAd()
    {
        Dictionary<string, System.Object> mBannerLocalExtra = new Dictionary<string, System.Object>();
        // Full screen width and a tenth of its height, e.g. 1080x1920 gives 1080x192.
        ATSize size = new ATSize(Screen.width, Screen.height / 10, true);
        mBannerLocalExtra.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, size);

        // With the switch on, the id is fetched again on every load.
        if (ATSDKManager.Get.TopOnOptimize_SW)
        {
            getPlacementId();
        }

        // uuid is static, so every load replaces the single value shared by all instances.
        uuid = UniqueNumber.UniqueGuidNumber();
        ATBannerAd.Instance.loadBannerAd(mPlacementId_banner_all, mBannerLocalExtra);


    }

    public static string uuid;

    /// <summary>
    /// y counts down from the top edge. Example at height 1920: 0 gives 1728 (bottom strip), 1
    /// gives 1920-768=1152, 2 gives 0 (top). Unknown values fall back to the bottom strip.
    /// </summary>
    public void showBannerAd(int showenum=0)
    {
        //底部
        int paddingBottom = Screen.height / 10;
        int y;
        switch (showenum)
        {
            case 0:
                y = Screen.height - paddingBottom;
                break;
            case 1:
                y = (int)(Screen.height - (Screen.height / 2.5f));
                break;
            case 2:
                y = 0;
                break;
            default:
                y = Screen.height - paddingBottom;
                break;

        }
        ATRect rect = new ATRect(0, y, Screen.width, Screen.height / 10, true);
        // A new listener is set on every show, replacing the previous one.
        bannerCallback = new BannerCallback();
        ATBannerAd.Instance.setListener(bannerCallback);

        ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all, rect);
    }

    /// <summary>
    /// Updated only by the callbacks: true on impression, false on close or when the close button
    /// is tapped.
    /// </summary>
    public static bool isOnShow = false;
    public void removeBannerAd()
    {
        // The banner is cleared and then immediately reloaded, so a later show has an ad ready.
        ATBannerAd.Instance.cleanBannerAd(mPlacementId_banner_all);
        loadBannerAd();
    }

    public void hideBannerAd()
    {
        ATBannerAd.Instance.hideBannerAd(mPlacementId_banner_all);
    }

    public void reshowBannerAd()
    {
        ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all);
    }
    /*******************************/
    BannerCallback bannerCallback;
    #endregion
    public bool adReady() {
        LitJson.JsonData dictionary;
        bool isReady=false;
        try
        {
            // Any failure, such as invalid JSON, a missing "isReady" key or a non-boolean value,
            // is reported as not ready.
            dictionary = LitJson.JsonMapper.ToObject(ATBannerAd.Instance.checkAdStatus(mPlacementId_banner_all));

            string ad_is_ready = dictionary["isReady"].ToJson();
            
            isReady = bool.Parse(ad_is_ready);
        }
        catch (Exception)
        {
            isReady = false;
        }

        Debug.Log("Developer NativeBannerScene::adReady:" + (isReady ? "yes" : "no"));
        return isReady;
    }
}

internal class BannerCallback : ATBannerAdListener
{
    public void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo)
    {
        //User can get the listening of the Banner Ad automatically initiating a new request to complete the loading.
        Debug.Log("Developer callback onAdAutoRefresh :" + placementId);
    }

    public void onAdAutoRefreshFail(string placementId, string code, string message)
    {
        //User can get the failed loading information and error code, which shows the Banner fails to load thereby detect the reasons in time.
        Debug.Log("Developer callback onAdAutoRefreshFail : " + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        //Triggers when a user clicks
        Debug.Log("Developer callback onAdClick :" + placementId);
        if (ATSDKManager.Get.TopOnOptimize_SW)
        {
            // With the switch on, the click is also passed to the Android activity's SNCCClick,
            // tagged "BANNER".
            Tool.GetActivity().Call("SNCCClick", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "BANNER" });
            Debug.Log("发送了 新的平台的点击消息" + callbackInfo.network_placement_id);
        }
        // Event type 2 here, while full-screen callbacks use 5. The price is reported in whole
        // units, its fractional part dropped.
        HttpTool.Get.AdEvent(callbackInfo.id, "click", 2, callbackInfo.network_firm_id.ToString(), callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);

    }

    public void onAdClose(string placementId)
    {
        //If user click added the batter button and closed the ad, it will trigger the listening of Closing the Ad.
        Debug.Log("Developer callback onAdClose :" + placementId);
        BannerScenes.isOnShow = false;
    }

    public void onAdImpress(string placementId, ATCallbackInfo callbackInfo)
    {
        //The user can get the information about Ad Show - triggers when it shows.
        Debug.Log("Developer callback onAdImpress :" + placementId);
        // The flag is set before reporting, so it is already true even if a report below throws.
        BannerScenes.isOnShow = true;
        if (ATSDKManager.Get.TopOnOptimize_SW)
        {

            Tool.GetActivity().Call("SNCCShow", new object[] { callbackInfo.network_placement_id, callbackInfo.network_firm_id, "BANNER" });
            Tool.GetActivity().Call("SNCCTopOnShow", new object[] { callbackInfo.network_firm_id, "BANNER",callbackInfo.adunit_id,callbackInfo.network_placement_id,callbackInfo.adsource_price });
            Debug.Log("发送了 新的平台的展示消息" + callbackInfo.network_placement_id);
    }
        HttpTool.Get.AdEvent(callbackInfo.id, "view", 2, callbackInfo.network_firm_id.ToString(),callbackInfo.network_placement_id.ToString(), (int)callbackInfo.adsource_price);

    }

    public void onAdLoad(string placementId)
    {
        //The user will get the listening of finishing the Banner loading.

        Debug.Log("Developer callback onAdLoad :" + placementId);
    }

    public void onAdLoadFail(string placementId, string code, string message)
    {
        //User can get the failed loading information and error code, which shows that the Banner fails to load, thereby detect the reasons in time.

        Debug.Log("Developer callback onAdLoadFail : : " + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onAdCloseButtonTapped :" + placementId);
        BannerScenes.isOnShow = false;
    }
}
