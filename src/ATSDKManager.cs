/*
 * Starts the TopOn SDK and holds one wrapper object per ad format, which the other ad classes
 * reach through ATSDKManager.Get. LoadAllAd creates the wrappers. Banners, interstitials, native
 * and full-screen ads start loading only when the reward video wrapper invokes its initAction.
 * ShowRewardVideoAd and GetEcpm read vidoeScenes, so they need LoadAllAd to have run first;
 * otherwise the field is null and they throw.
 */
using UnityEngine;
using AnyThinkAds.Api;

public class ATSDKManager:UnityDoDesSingle<ATSDKManager>
{
    public interstitialScenes interstitial;
    public nativeScenes nativeScenes;
    public vidoeScenes vidoeScenes;

    public fullScene fullScene;

    public BannerScenes BannerScenes;

    public bool TopOnOptimize_SW=true;

    /// <summary>
    /// Maps a network firm id, as reported in ad callback info, to an AdPlatform; any id not listed
    /// gives AdPlatform.Null.
    /// </summary>
    public static AdPlatform GetAdType(int firmId)
    {
        switch (firmId)
        {
            
            case 46:
                return AdPlatform.GROMORE;
            case 22:
                return AdPlatform.BQT;
            case 15:
                return AdPlatform.CSJ;
            case 28:
                return AdPlatform.KUAISHOU;
            case 8:
                return AdPlatform.YLH;
            case 29:
                return AdPlatform.SIGMOB;
            case 6:
                return AdPlatform.MTG;
            default:
                return AdPlatform.Null;
        }
    }

    public void Init()
    {
        string currentChannel = Tool.GetChannelName();

        ATSDKAPI.initSDK("YOUR_TOPON_SDK_APP_ID", "YOUR_TOPON_APP_KEY");
        // Debug logging is on only when the channel name equals this exact literal.
        ATSDKAPI.setLogDebug(currentChannel == "无渠道");
    }

    public void LoadAllAd()
    {

        vidoeScenes = new vidoeScenes();
        interstitial = new interstitialScenes();
        nativeScenes = new nativeScenes();
        fullScene = new fullScene();
        BannerScenes = new BannerScenes();

        vidoeScenes.initAction = () =>
        {


            interstitial.loadAd();
            nativeScenes.loadAd();
            fullScene.loadAd();
            BannerScenes.loadAd();
            Debug.Log("其他广告开始加载！");
        };
    }

    public bool ShowRewardVideoAd()
    {
        if (vidoeScenes.isReady())
        {
            vidoeScenes.showVideo();
            return true;
        }
        else
        {
            vidoeScenes.loadVideo();
            return false;
        }
    }

    /// <summary>
    /// When no reward video is ready this starts a load and returns 1, so callers get 1 rather than
    /// a real eCPM.
    /// </summary>
    public double GetEcpm()
    {
        if(vidoeScenes.isReady())
        {
            return vidoeScenes.GetEcpm();
        }
        else
        {
            vidoeScenes.loadVideo();
            return 1;
        }    
    }
}
