/*
 * Wraps the AnyThink rewarded video SDK for a single placement id. Constructing the class starts a
 * load. showVideo either shows the loaded ad or starts a new load, and the query helpers read
 * ready state, eCPM and network from the JSON string returned by checkAdStatus. A private listener
 * takes the SDK callbacks: it runs and clears initAction when a load succeeds or fails, reports
 * views and clicks through HttpTool, and on close grants the reward through AdManager only if play
 * ended or onReward fired, then loads again. The placement id and uuid are static, so the nested
 * listener can read them.
 */
using AnyThinkAds.Api;
using Lorlaro.Netframe.Utility;
using UnityEngine;

using LitJson;

using System.Collections.Generic;
using System;
public class vidoeScenes
{
    /// <summary>
    /// Set by the constructor and replaced in loadVideo when the switch is on; every SDK call in
    /// the class uses it.
    /// </summary>
    static string mPlacementId_rewardvideo_all;
    static string showingScenario = "YOUR_SHOWING_SCENARIO_ID";
    private ATRewardedVideo rewardedVideo;
    /// <summary>
    /// A new value is made on each load and attached to the listener's view, click and reward
    /// reports.
    /// </summary>
    static string uuid;


    static ATCallbackListener callbackListener;

    /// <summary>
    /// One-shot hook: the listener invokes it on the next load success or failure and then nulls
    /// it, so one assignment runs at most once.
    /// </summary>
    public static System.Action initAction  = null;
    public vidoeScenes()
    {
        // Default id, used unless loadVideo replaces it; the load starts right away.
        mPlacementId_rewardvideo_all = "YOUR_REWARDED_VIDEO_PLACEMENT_ID";

        loadVideo();

    }
    public void loadVideo()
    {
        // With the switch on, the Android SNADS class is asked for the id, given the X1Config id,
        // and its answer replaces the current one.
        if (UnityDoDesSingle<ATSDKManager>.Get.TopOnOptimize_SW)
        {
            using AndroidJavaObject snads = new AndroidJavaObject("com.sntech.ads.SNADS");
            mPlacementId_rewardvideo_all = snads.CallStatic<string>("getRewardVideoPlacementId", X1Config.RewardVideoPlacementId);
            UnityEngine.Debug.Log("SNMediation获取到的激励id" + mPlacementId_rewardvideo_all);
        }
        UnityEngine.Debug.Log("Developer init video....placementId:" + mPlacementId_rewardvideo_all);


        // Each load installs a new listener instance, so its isGetRew flag starts false for every
        // loaded ad.
        AnyThinkAds.Api.ATRewardedVideo.Instance.setListener(new ATCallbackListener());
        //设置回调函数-回调文件ATCallbackListener
        uuid = UniqueNumber.UniqueGuidNumber();
        Debug.Log("获取到的UUID" + uuid);
        JsonData mPlacementId_rewardvideoInfo = new JsonData();
        mPlacementId_rewardvideoInfo["trans_uuid"] = uuid;

        // Player fields sent with the load request; the comment below covers how they are packed.
        JsonData userExtraData = new JsonData();
        userExtraData["appver"] = Application.version;

        userExtraData["aid"] = UserAdData.aid;
        userExtraData["group"] = UserAdData.group;
        userExtraData["promotion"] = UserAdData.promotion;
        userExtraData["wechat_binded"] = UserAdData.wechat_binded;


        Dictionary<string, string> mPlacementId_rewardvideoLocalInfo = new Dictionary<string, string>();
        // The player's data goes to the SDK as one JSON string, next to the device id as user id.
        mPlacementId_rewardvideoLocalInfo.Add("UserExtraData", userExtraData.ToJson());
        mPlacementId_rewardvideoLocalInfo.Add("UserId", Tool.GetAppDevice_id());
        // The result arrives asynchronously through the listener's loaded or load-fail callback.
        AnyThinkAds.Api.ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, mPlacementId_rewardvideoLocalInfo);
    }
    public bool showVideo()
    {
        Debug.Log("Developer show video....");
        // When nothing is ready, a load starts and false tells the caller nothing was shown. True
        // only means showAd was called; the reward comes later through the close callback.
        if (isReady() == false)
        {
            loadVideo();
            return false;
        }
        AnyThinkAds.Api.ATRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
        return true;
    }
    public static double GetEcpm()
    {
        // Returns 1.0 when the status is blank, has no adInfo key, or adInfo cannot be read.
        // Otherwise it returns adsource_price, so an adInfo priced 12.5 gives 12.5.
        var ecpm = 1.0;
        var mPlacementId_rewardvideoInfo = ATRewardedVideo.Instance.checkAdStatus(mPlacementId_rewardvideo_all);
        Debug.Log("Ecpm---获取到的cpm string---" + mPlacementId_rewardvideoInfo);
        // 返回的数据为一个 JSON 格式的字符串
        if (string.IsNullOrWhiteSpace(mPlacementId_rewardvideoInfo)) return ecpm;
        var jsonData = AnyThinkAds.ThirdParty.LitJson.JsonMapper.ToObject(mPlacementId_rewardvideoInfo);

        if (!jsonData.ContainsKey("adInfo"))
        {
            return ecpm;
        }
        // Only building the callback info is guarded; on any exception the 1.0 default is
        // returned.
        try
        {
            ATCallbackInfo bean = new ATCallbackInfo(jsonData["adInfo"].ToString());
            Debug.Log($"Ecpm---{nameof(bean.adsource_id)}--------" + bean.adsource_price);

            ecpm = bean.adsource_price;
        }
        catch (Exception e)
        {
            Debug.Log("GetEcpmError-----------"+e);

        }
        return ecpm;

    }
    public bool isReady()
    {
        // Only hasAdReady decides the result; the status string is fetched just to be logged.
        bool isReady = AnyThinkAds.Api.ATRewardedVideo.Instance.hasAdReady(mPlacementId_rewardvideo_all);
        Debug.Log("Developer isReady video...." + isReady);
        string mPlacementId_rewardvideoInfo = AnyThinkAds.Api.ATRewardedVideo.Instance.checkAdStatus(mPlacementId_rewardvideo_all);
        Debug.Log("Developer checkAdStatus video...." + mPlacementId_rewardvideoInfo);
        return isReady;
    }
    /// <summary>
    /// Checks any placement id, without logging its status.
    /// </summary>
    public bool isReady(string id)
    {
        bool isReady = AnyThinkAds.Api.ATRewardedVideo.Instance.hasAdReady(id);
        Debug.Log("Developer isReady video...." + isReady);
        return isReady;
    }
    public AdPlatform GetRewardvideoPlatform()
    {
        return GetAdPlatform(mPlacementId_rewardvideo_all);
    }
    /// <summary>
    /// Returns AdPlatform.Null when the ad is not ready or the status has no adInfo. Otherwise
    /// network_firm_id is mapped through ATSDKManager.GetAdType.
    /// </summary>
    AdPlatform GetAdPlatform(string id)
    {
        if (!isReady(id))
        {
            return AdPlatform.Null;
        }
        var mPlacementId_rewardvideoInfo = AnyThinkAds.Api.ATRewardedVideo.Instance.checkAdStatus(id);
        Debug.Log($"间隔--- checkAdStatus...." + mPlacementId_rewardvideoInfo);


        var jsonData = AnyThinkAds.ThirdParty.LitJson.JsonMapper.ToObject(mPlacementId_rewardvideoInfo);
        if (!jsonData.ContainsKey("adInfo"))
        {
            return AdPlatform.Null;
        }
        ATCallbackInfo bean = new ATCallbackInfo(jsonData["adInfo"].ToString());


        Debug.Log($"间隔--- ....network_firm_id------" + bean.network_firm_id);
        return ATSDKManager.GetAdType(bean.network_firm_id);

    }


    public static DateTime kaiTime = DateTime.MinValue;
    private class ATCallbackListener : ATRewardedVideoListener
    {
        /// <summary>
        /// Set by play end or onReward, read when the ad closes, and reset after each close.
        /// </summary>
        private bool isGetRew;

        //广告素拉取成功
        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            var mPlacementId_rewardvideoInfo = AnyThinkAds.Api.ATRewardedVideo.Instance.checkAdStatus(mPlacementId_rewardvideo_all);
            Debug.Log("checkAdStatus--------------" + mPlacementId_rewardvideoInfo);
            Debug.Log("checkAdStatus----------TopOnId----" + placementId);

            // Clearing after the call keeps a later load from firing the same hook again.
            initAction?.Invoke();
            initAction = null;


        }
        //广告素材拉取失败
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            // A failed load still releases the hook, so a caller waiting on it is not left
            // hanging.
            initAction?.Invoke();
            initAction = null;
        }
        //广告开始播放
        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {

            Debug.Log("Developer onRewardedVideoAdPlayStart------->" + AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // With the switch on, the show is also forwarded to two methods on the Android
            // activity.
            if (UnityDoDesSingle<ATSDKManager>.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCShow", callbackInfo.network_placement_id, callbackInfo.network_firm_id, "REWARD_VIDEO");
                Tool.GetActivity().Call("SNCCTopOnShow", callbackInfo.network_firm_id, "REWARD_VIDEO", callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
                Debug.Log("发送了 新的平台的展示消息"+callbackInfo.network_placement_id);
            }
            // The int cast drops the fraction of the price, so 12.9 is reported as 12.
            UnityDoDesSingle<HttpTool>.Get.AdEvent(uuid, "view", 1,
                callbackInfo.network_firm_id.ToString(), 
                (callbackInfo.adunit_id).ToString(),
                (int)callbackInfo.adsource_price);
        }
        //广告播放完毕
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------->" + AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // Reaching the end counts as earning the reward even if onReward never fires.
            isGetRew = true;
        }
        //广告播放失败
        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
            // A failed play clears AdManager's flag, just as a close does.
            UnityDoDesSingle<AdManager>.Get.isBeReawrd = false;
        }
        //广告关闭
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward + "->" + AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // The SDK's isReward argument is only logged; the listener's own flag decides between
            // the tooltip and the reward.
            if (isGetRew == false)
            {
                Tooltip.ShowTooltip("请完整观看激励视频");
            }
            else
            {
                // The reward carries the current uuid, "def" and the truncated price.
                UnityDoDesSingle<AdManager>.Get.GetReward(uuid, callbackInfo.network_firm_id, "def", (int)callbackInfo.adsource_price,
                     callbackInfo.network_placement_id.ToString());
            }
            // Reloading makes a new uuid and a new listener, so it has to come after GetReward has
            // used the current uuid.
            UnityDoDesSingle<ATSDKManager>.Get.vidoeScenes.loadVideo();

            UnityDoDesSingle<AdManager>.Get.isBeReawrd = false;


            // Resets the flag so the next ad must earn its reward again.
            isGetRew = false;


        }
        //广告点击
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {

            Debug.Log("Developer onRewardVideoAdPlayClicked------->" + AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            if (UnityDoDesSingle<ATSDKManager>.Get.TopOnOptimize_SW)
            {
                Tool.GetActivity().Call("SNCCClick", callbackInfo.network_placement_id, callbackInfo.network_firm_id, "REWARD_VIDEO");
                Debug.Log("发送了 新的平台的点击消息" + callbackInfo.network_placement_id);

            }
            // The click report passes network_placement_id in the position where the view report
            // passes adunit_id.
            UnityDoDesSingle<HttpTool>.Get.AdEvent(uuid, "click", 1,
                callbackInfo.network_firm_id.ToString(),
                callbackInfo.network_placement_id.ToString(),
                (int)callbackInfo.adsource_price
                );
        }
        //奖励发放回调
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onReward------->" + AnyThinkAds.ThirdParty.MiniJSON.Json.Serialize(callbackInfo.toDictionary()));
            // Marks the reward as earned so the close callback grants it.
            isGetRew = true;

        }
    }
}
