/*
 * Holds compile-time ad identifiers, grouped by ad network in nested static classes, plus daily
 * limits for feed, interstitial and banner ads. Each limit property picks between a new and an old
 * field by checking GameManager.createDay. A value of zero or below reads the new* field; anything
 * above reads the old* field.
 */
using System.Collections.Generic;

public class AdConfig
{
    /// <summary>
    /// These are const, so their values are compiled into callers; changing one means rebuilding
    /// every assembly that reads it.
    /// </summary>
    public static class AT
    {
        public const string AppId = "YOUR_TOPON_APP_ID";
        public const string AppKey = "YOUR_TOPON_APP_KEY";
        public const string RewardVideoPosId = "YOUR_TOPON_REWARD_VIDEO_PLACEMENT_ID";
        public const string InterstitialPosId = "YOUR_TOPON_INTERSTITIAL_PLACEMENT_ID";
        public const string FeePosId = "YOUR_TOPON_PLACEMENT_ID";
        public const string FullScenePosId = "YOUR_TOPON_PLACEMENT_ID";
        public const string BannerPosId = "YOUR_TOPON_PLACEMENT_ID";
    }

    public static class Csj
    {
        static bool FeeAdIndex = false;


        public const string AppId = "YOUR_CSJ_APP_ID";

        public const string RewardVideoPosId = "YOUR_CSJ_REWARD_VIDEO_POS_ID";
        /// <summary>
        /// Unlike the surrounding constants, this is a mutable static list, so entries added or
        /// removed at runtime are seen by every reader.
        /// </summary>
        public static List<string> Hui_RewardVideoPosIds=new List<string>()
        {
            "YOUR_CSJ_REWARD_VIDEO_POS_ID_1","YOUR_CSJ_REWARD_VIDEO_POS_ID_2","YOUR_CSJ_REWARD_VIDEO_POS_ID_3"
        };
        public const string splashPosId = "YOUR_CSJ_SPLASH_POS_ID";
        public const string FeedAdPosId = "YOUR_CSJ_FEED_POS_ID";
        public const string FeedAdPosId2 = "YOUR_CSJ_FEED_POS_ID";

        public const string FullScreenVideoPosId = "YOUR_CSJ_FULL_SCREEN_VIDEO_POS_ID";
        public const string BannerPosId = "YOUR_CSJ_BANNER_POS_ID";
        public const string InterstitialPosId = "YOUR_CSJ_INTERSTITIAL_POS_ID";

    }

    public static class Ks
    {
        public const string AppId = "YOUR_KS_APP_ID";
        public const long RewardVideoPosId = 0;
    }

    public static class SigMob
    {
        public const string AppId = "YOUR_SIGMOB_APP_ID";
        public const string AppKey = "YOUR_SIGMOB_APP_KEY";

        public const string RewardVideoPosId = "YOUR_SIGMOB_REWARD_VIDEO_POS_ID";
    }

    public static class OneWay
    {
        public const string AppId = "YOUR_ONEWAY_APP_ID";
        public const string RewardVideoPosId = "YOUR_ONEWAY_REWARD_VIDEO_POS_ID";
        public const string SplashAdId = "YOUR_ONEWAY_SPLASH_AD_ID";
    }

    public static class Ylh
    {
        public const string AppId = "YOUR_YLH_APP_ID";
        public const string RewardVideoPosId = "YOUR_YLH_REWARD_VIDEO_POS_ID";

        public const string splashPosId = "YOUR_YLH_SPLASH_POS_ID";
        public const string FeedAdPosId = "YOUR_YLH_FEED_POS_ID";
       
    }

    public static class Klevin
    {
        public const string AppId = "YOUR_KLEVIN_APP_ID";
        public const long RewardVideoPosId = 0;
        public const long InterstitialPosId = 0;

    }

    public static class Ylb
    {
        public const string AppId = "YOUR_YLB_APP_ID";
        public const string RewardVideoPosId = "YOUR_YLB_REWARD_VIDEO_POS_ID";
    }
    /// <summary>
    /// These six caps are public static fields, not constants, so they can be replaced at runtime,
    /// and the properties below read them on every access. All start at 40000, so new and old users
    /// get the same cap until one is changed.
    /// </summary>
    public static int oldFeeDayMax = 40000;
    public static int oldIntDayMax = 40000;
    public static int newFeeDayMax = 40000;
    public static int newIntDayMax = 40000;
    public static int newBannerDayMax = 40000;
    public static int oldBannerDayMax = 40000;
    /// <summary>
    /// Example: createDay 0 returns newFeeDayMax and createDay 3 returns oldFeeDayMax; with both at
    /// 40000, either path yields 40000.
    /// </summary>
    public static int FeeDayMax
    {
        get
        {
            if (GameManager.createDay <= 0)
            {
                return newFeeDayMax;
            }
            else
            {
                return oldFeeDayMax;
            }
        }
    }
    /// <summary>
    /// Same createDay split as FeeDayMax, applied to the interstitial caps.
    /// </summary>
    public static int IntDayMax
    {
        get
        {
            if (GameManager.createDay <= 0)
            {
                return newIntDayMax;
            }
            else
            {
                return oldIntDayMax;
            }
        }
    }
    /// <summary>
    /// Same split for banners; a negative createDay also counts as new.
    /// </summary>
    public static int BannerDayMax
    {
        get
        {
            if (GameManager.createDay <= 0)
            {
                return newBannerDayMax;
            }
            else
            {
                return oldBannerDayMax;
            }
        }
    }
}
