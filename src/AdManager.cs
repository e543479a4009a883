/*
 * Drives every ad format the game shows (banner, native feed, interstitial, full-screen video,
 * rewarded video and per-platform download-task videos) through the ATSDKManager scene objects.
 * Daily banner, interstitial and feed counts live in GameDataModel and are saved after each
 * successful show. Formats fall back on one another: a capped or unready interstitial becomes a
 * feed and/or banner request, and a failed feed becomes a banner. InitializeAllAd must run first,
 * since it loads the ads, starts the polling loop that fires full-screen ads and builds the
 * download-task lists. Each rewarded payout raises the count ShowHomeInterstitialAd uses to choose
 * a full-screen ad over an interstitial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 所有广告管理类
/// </summary>
public class AdManager : UnityDoDesSingle<AdManager>
{
    #region 轮询信息流
    /// <summary>
    /// Set by ShowBanner to whether its last call put a banner up; the isShowBanner parameter of
    /// ShowInterstitialAd is a separate value.
    /// </summary>
    bool isShowBanner = false;
    #endregion

    #region 轮询插屏
    /// <summary>
    /// When true, ShowRewardAd skips the video and pays out at once through the parameterless
    /// GetReward, after the network, lock and daily-cap checks have passed.
    /// </summary>
    public static bool IsExemptAd = X1Config.IsExemptAd;
    
    #endregion

    #region 轮询全屏
    /// <summary>
    /// 激励视频几次后展示全屏
    /// </summary>
    private int fullScreenVideoindex = 5;
    /// <summary>
    /// 后台配置 激励视频几次后展示全屏
    /// </summary>
    private static int RewardShowFullScrenNum = 5;
    /// <summary>
    /// 定时展示全屏广告计时器
    /// </summary>
    private CountDownTimer _FullScenecountDownTimer;
    /// <summary>
    /// Counts calls to ShowHomeFullScreenVideoAd and wraps to 0 when it reaches
    /// fullScreenVideoindex, so with 5 only every fifth call tries a full-screen ad.
    /// </summary>
    private int tempfullScreenVideoindex = 0;
    #endregion
    #region 暂停轮询广告
    /// <summary>
    /// 暂停的时候，关闭广告后的回调函数
    /// </summary>
    private Action fullScreenCallback = null;
    #endregion
    #region 激励视频


    /// <summary>
    /// 每次奖励
    /// </summary>
    public static int OneAdMaxHb = 1200;
    /// <summary>
    /// 从第几个广告开始平台间隔时间展示
    /// </summary>
    private static int StartAdIntervalIndex = 1000;
    /// <summary>
    /// 平台展示广告间隔时间
    /// </summary>
    private static int StartAdIntervalTime = 5;
    /// <summary>
    /// 每次奖励的区间配置
    /// </summary>
    public static List<Vector2Int> AdIndexToHb = new List<Vector2Int>()
    { new Vector2Int(270,279), new Vector2Int(220,229), new Vector2Int(200,209), new Vector2Int(191,199), new Vector2Int(180,189), new Vector2Int(160,169), new Vector2Int(150,159), new Vector2Int(150,159), new Vector2Int(155,165), new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(130,139),new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(140,149), new Vector2Int(140,149),new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(140,149), new Vector2Int(140,149),new Vector2Int(150,159), new Vector2Int(140,149), new Vector2Int(140,149), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(130,139), new Vector2Int(130,139),new Vector2Int(130,139), };

    /// <summary>
    /// 记录是否是小广告升级广告，防止播完小广告升级广告跳转到IOS store，记录升级广告播放
    /// </summary>
    private bool xiaoadUp = false;

    /// <summary>
    /// Rewarded-video lock: true while a request is in flight or a video is up, so repeated taps
    /// are ignored. Both GetReward overloads release it once the reward is paid.
    /// </summary>
    public bool isBeReawrd = false;//是否在正常设定范围内激励视频变可播状态
    /// <summary>
    /// 是否是可以返回金币的广告
    /// </summary>
    private bool isresidue = false;
    /// <summary>
    /// 奖励后激励视频回调,参数1  奖励数值
    /// </summary>
    public Action<float,float> RewardAction;


    /// <summary>
    /// 任务是否激励视频
    /// </summary>
    public bool isDownLoadTask = false;

    private bool IsneedAddHb = false;
    #endregion

    
    

    /// <summary>
    /// 广告管理器是否初始化
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// 广告总开关
    /// </summary>
    private bool ISOPENAD = X1Config.ISOPENAD;
    public bool adFeed = true;
    public int adFeedNum = 10;
    /// <summary>
    /// 间隔波数控制
    /// </summary>
    private int currinterval;
    /// <summary>
    /// 间隔波数,隔几波出插屏
    /// </summary>
    private int intervalIndex = 2;
    /// <summary>
    /// 几次激励视频后返回主页出全屏
    /// </summary>
    public int RewardShowFullScrenIndex = 0;
    /// <summary>
    /// 插屏延迟出现的协程
    /// </summary>
    private Coroutine interstitialAdDelayedCoroutine = null;

    /// <summary>
    /// 是否是费用广告，否为插屏
    /// </summary>
    private bool isShowFee = false;
    /// <summary>
    /// 插屏关闭的时候是否展示banner
    /// </summary>
    private bool isShowBan = false;
    /// <summary>
    /// banner显示条件  0:主页;1:结算;2:弹窗页面
    /// </summary>
    private int showFeeEnum = 0;


    /// <summary>
    /// 记录最后一次播放广告的平台
    /// </summary>
    private AdPlatform lateAdPlatform = AdPlatform.DEFAULT;
    /// <summary>
    /// 记录上次播放广告的时间
    /// </summary>
    private DateTimeTimer _dateTimeTimer;


    /// <summary>
    /// 展示下载任务奖励广告开关
    /// </summary>
    public bool IsCsjDownLoadTaskCanShow = true;

    public bool IsYlbDownLoadTaskCanShow = true;
    public bool IsOneWayDownLoadTaskCanShow = true;

    /// <summary>
    /// 展示广告的变量,用以+1
    /// </summary>
    private int DownLoadTaskRewardInedx = 0;
    /// <summary>
    /// 获取展示链表
    /// </summary>
    private List<Action> DownLoadTaskList;
    /// <summary>
    /// 获取不同广告开关链表
    /// </summary>
    private List<bool> downLoadTaskSwitchList;
    /// <summary>
    /// 展示banner
    /// </summary>
    public bool ShowBanner(int showenum = 0)
    {
        // Shows a banner only when the SDK reports one ready and the daily banner cap is not
        // reached, and counts it toward the daily banner tally before showing. The return value
        // tells callers whether something was shown, so feed and interstitial fallbacks can chain
        // on it.
        if(UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.adReady() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum < AdConfig.BannerDayMax)
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum++;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            Debug.Log(string.Format("插屏Banner成功--已展示{0}次--Max{1}",UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum,AdConfig.BannerDayMax));
            isShowBanner = true;
            UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.showBannerAd(showenum);
            return true;
        }
        else
        {
            isShowBanner = false;
            Debug.Log("Banner  zan wei jia zai 成功");
            return false;
        }    
    }
    /// <summary>
    /// 关闭Banner
    /// </summary>
    public void CloseBanner()
    {
        // The null-conditional lets this run before BannerScenes exists, doing nothing in that
        // case.
        UnityDoDesSingle<ATSDKManager>.Get.BannerScenes?.removeBannerAd();
    }

    /// <summary>
    /// 开始出现倒计时开关--插屏
    /// </summary>
    private void StartOpenFullSceneTimer()
    {
        // InitializeAllAd's isInit guard means this countdown is created once; the pause, continue
        // and restart methods below do nothing until it exists.
        _FullScenecountDownTimer = new CountDownTimer(60, false, true);


        // Polls the countdown on each DelayedUtility tick (interval argument 1). When GetPercent
        // reaches 1 the countdown restarts before the full-screen request, so the next interval
        // begins whether or not an ad was available.
        UnityDoDesSingle<DelayedUtility>.Get.DelayedWhileFunc(() =>
        {
            Debug.Log(_FullScenecountDownTimer.GetPercent() + "--展示全屏间隔" + _FullScenecountDownTimer.GetTime());
            if (_FullScenecountDownTimer.GetPercent() == 1)
            {
                ReStartFullScenecountDownTimer();
                ShowFullScreenVideoAd();
                return;
            }
        }, 1);
    }
    /// <summary>
    /// 停止出现倒计时开关--插屏
    /// </summary>
    public void PasueFullScenecountDownTimer()
    {
        // Called just before an interstitial goes up so the full-screen countdown can't finish
        // underneath it; CloseInterstitialAdFunc resumes it.
        if (_FullScenecountDownTimer != null)
        {
            
            _FullScenecountDownTimer.Pause();
        }
    }
    /// <summary>
    /// 启动倒计时开关--插屏
    /// </summary>
    public void ContinueFullScenecountDownTimer()
    {
        if (_FullScenecountDownTimer != null)
        {
            
            _FullScenecountDownTimer.Continue();
        }

        Debug.Log("继续");
    }
    /// <summary>
    /// 重置倒计时开关--插屏
    /// </summary>
    public void ReStartFullScenecountDownTimer()
    {
        // Used after a shown full-screen ad and at each rewarded request, so the full interval
        // must pass again before the polling loop fires.
        if (_FullScenecountDownTimer != null)
        {
            _FullScenecountDownTimer.Reset();
        }
    }

    /// <summary>
    /// 主页出全屏测试
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool ShowHomeFullScreenVideoAd(Action callback = null)
    {
        // Drops any callback left by an earlier full-screen call; the one passed here is stored
        // again only if the threshold is reached.
        fullScreenCallback = null;

            tempfullScreenVideoindex++;
            // Returns true whenever the threshold is reached, even if the SDK had nothing to show
            // (the callback has then already run); below it the callback runs at once. With
            // fullScreenVideoindex 5, calls one to four return false and the fifth tries the ad.
            if (tempfullScreenVideoindex >= fullScreenVideoindex)
            {
                tempfullScreenVideoindex = 0;
                if (ShowFullScreenVideoAd(callback))
                {
                    // Only a shown ad restarts the polling countdown; a failed attempt leaves it
                    // running.
                    ReStartFullScenecountDownTimer();
                }
                return true;
            }
            else
            {
                callback?.Invoke();
                return false;
            }
        
    }

    /// <summary>
    /// 展示全屏广告
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool ShowFullScreenVideoAd(Action callback = null)
    {
        // Stored before the SDK call so CloseFullScreenAdFunc can run it when the ad closes; on
        // failure it runs immediately and is cleared, so the caller continues either way.
        fullScreenCallback = callback;
        if (UnityDoDesSingle<ATSDKManager>.Get.fullScene.showFullSceneAd())
        {
            return true;
        }
        else
        {
            callback?.Invoke();
            fullScreenCallback = null;
            return false;
        }
    }

    /// <summary>
    /// 关闭全屏的时候调用 Admanager
    /// </summary>
    public void CloseFullScreenAdFunc()
    {
        // Clearing after the call means a second close notification runs nothing.
        fullScreenCallback?.Invoke();
        fullScreenCallback = null;
    }

    /// <summary>
    /// 2022.02.14 读取后台配置值 激励视频几次后展示全屏
    /// </summary>
    [InitConfig]
    public static void InitConfig(JsonData jsonData) {
        // A missing key, a non-numeric value or a null jsonData lands in the catch and restores
        // the default of 5.
        try
        {
            RewardShowFullScrenNum = int.Parse(jsonData["RewardShowFullScrenNum"].ToString());
            Debug.Log($"{RewardShowFullScrenNum}次激励视频后返回主页出全屏--解析成功---");
        }
        catch (System.Exception e)
        {
            RewardShowFullScrenNum = 5;
            Debug.LogError("几次激励视频后返回主页出全屏--解析失败---" + e);
        }
    }

    /// <summary>
    /// Instant payout for the ad-exempt path: passes a fixed 100 and 10 to RewardAction with no
    /// server call, and still counts toward the full-screen threshold and the "adv" task like a
    /// watched video.
    /// </summary>
    public void GetReward()
    {
        RewardShowFullScrenIndex++;
        UnityDoDesSingle<GameDataManager>.Get.Subtract(isresidue);
        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "adv", amount = 1 });
        RewardAction?.Invoke(100, 10);
        RewardAction = null;
        isBeReawrd = false;
    }

    /// <summary>
    /// Payout after a real rewarded video, carrying its trace and ecpm data. The full-screen
    /// counter rises at once, but the lock and RewardAction stay held until HttpTool.AdReward
    /// answers after the 0.5 delay, so ShowRewardAd refuses new requests while a reward is pending.
    /// </summary>
    public void GetReward(string trace_id, int platform, string pos_type, int ecpm, string slotid)
    {
        RewardShowFullScrenIndex++;

        StartCoroutine(Tool.DelayedAction(() =>
        {
            UnityDoDesSingle<GameDataManager>.Get.Subtract(isresidue);
            UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "adv", amount = 1 });

            UnityDoDesSingle<HttpTool>.Get.AdReward(trace_id, platform, pos_type, ecpm, slotid, (int award, float fakeAward) =>
            {
                RewardAction?.Invoke(award, fakeAward);
                RewardAction = null;
                isBeReawrd = false;

                // Writes the user day, ecpm and today's view count into text objects under
                // "UIRoot/ecmp"; GameObject.Find returns null for a missing path, so each path
                // must exist in the scene.
                GameObject.Find("UIRoot/ecmp/Text (1)/Text").GetComponent<Text>().text = $"{GameManager.createDay + 1}天";
                GameObject.Find("UIRoot/ecmp/Text (2)/Text").GetComponent<Text>().text = $"{ecpm}";
                GameObject.Find("UIRoot/ecmp/Text (4)/Text").GetComponent<Text>().text = $"{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum}";
            });
        }, 0.5f));
    }

    /// <summary>
    /// 获取每次奖励的值
    /// </summary>
    public float GetAdIndexToHb()
    {
        // Picks the range by today's view count: count n uses entry n-1, count 0 also uses the
        // first entry, and counts past the table end stay on the last. Int Random.Range excludes
        // its upper bound, so the first entry yields 270 to 278 before the coin factor.
        float hb = 0;

        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum >= AdIndexToHb.Count)
        {
            hb = UnityEngine.Random.Range(AdIndexToHb[AdIndexToHb.Count - 1].x, AdIndexToHb[AdIndexToHb.Count - 1].y) * GameManager.GetCoinFactor();
        }
        else
        {
            int index = 0;
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum > 0)
                index = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum - 1;
            hb = UnityEngine.Random.Range(AdIndexToHb[index].x, AdIndexToHb[index].y) * GameManager.GetCoinFactor();
        }
        // Caps the result at OneAdMaxHb: a roll of 270 with a coin factor of 5 gives 1350,
        // returned as 1200.
        return hb > OneAdMaxHb ? OneAdMaxHb : hb;
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void InitializeAllAd()
    {
        if (!ISOPENAD)
        {
            return;
        }
        
        // The isInit guard makes repeat calls return early, so only one polling loop is started
        // here.
        if (isInit)
        {
            return;
        }
        isInit = true;
        UnityDoDesSingle<ATSDKManager>.Get.LoadAllAd();
        //轮询广告
        StartOpenFullSceneTimer();

        // ShowDownLoadTaskReward and NextDownLoadTaskReward index the lists built here, so they
        // need this call to have run.
        InitDownLoadTaskConfig();
    }

    /// <summary>
    /// 主动展示开屏广告
    /// </summary>
    public void ShowSplashAd()
    {
        if (!ISOPENAD)
        {
            return;
        }
        // Asks the activity object returned by Tool.GetActivity to run its "ShowSpl" method
        // through Call.
        Tool.GetActivity().Call("ShowSpl");
    }

    /// <summary>
    /// 展示激励视频广告
    /// </summary>
    /// <param name="action">激励视频回调</param>
    public void ShowRewardAd(Action<float,float> action = null,bool isneedAddHb = false)
    {
        if (!ISOPENAD)
        {
            Tooltip.ShowTooltip("此功能暂未开启！");
            return;
        }

        if (!GameManager.IsHaveWifi)
        {
            Tooltip.ShowTooltip("网络连接不可用");
            return;
        }

        Debug.Log("可以看广告吗-广告是否在播放--"+!isBeReawrd);
        if (isBeReawrd)//广告是否在播放之中
        {
            return;
        }
        // The lock is taken before the cap check and released on each early exit below, so two
        // quick taps can't both get through.
        isBeReawrd = true;

        RewardAction = action;

        // The test is strictly greater: with EveryDayMaxAdNum 50, a count of 50 still gets a video
        // and 51 is refused.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum > GameManager.EveryDayMaxAdNum)
        {
            isBeReawrd = false;
            Tooltip.ShowTooltip("今日广告次数已用完！");
            return;
        }
        Debug.Log("今天已经看了"+UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum);
        if (IsExemptAd)
        {
            GetReward();
            Debug.Log("免广告");
            return;
        }

        // Restarting the countdown here keeps the polling loop from firing a full-screen ad right
        // after the rewarded video.
        ReStartFullScenecountDownTimer();
        StartCoroutine(Tool.DelayedAction(() =>
        {
            // The lock is released before SelectAd runs, so the interval check and a failed load
            // both leave the button usable again; a video that shows takes it until it closes.
            isBeReawrd = false;
            
            SelectAd();
        }, .5f));
        Debug.Log("选择展示的广告");
    }

    /// <summary>
    /// 返回主页--判断是否可以出插屏-2023.03.02修改规则   每激励几次，出插屏
    /// </summary>
    public void ShowHomeInterstitialAd()
    {
        if (!ISOPENAD)
        {
            return;
        }
        Debug.Log(string.Format("SETT----看了{0}个激励视频---5个激励视频后  展示全屏广告", RewardShowFullScrenIndex));
        // After RewardShowFullScrenNum rewards (5 unless configured) the next return home tries a
        // full-screen ad and zeroes the count even if nothing showed; otherwise every
        // intervalIndex-th return (every second with 2) tries an interstitial. The full-screen
        // branch does not advance currinterval.
        if (RewardShowFullScrenIndex >= RewardShowFullScrenNum)
        {
            Debug.Log("SETT----看了5个激励视频后  展示全屏广告");
            ShowFullScreenVideoAd();
            RewardShowFullScrenIndex = 0;
        }
        else
        {
            currinterval++;

            if (currinterval >= intervalIndex)
            {
                ShowInterstitialAd(false, true);
                Debug.Log("SETT----展示插屏广告");

                currinterval = 0;
            }
        }
    }

    /// <summary>
    /// 停止插屏广告
    /// </summary>
    public void StopInterstitialAdDelayedCoroutine()
    {
        // Cancels a pending delayed interstitial. Its show was already counted toward IntDayMax,
        // and because the pause happens inside the coroutine, the full-screen countdown keeps
        // running.
        if (interstitialAdDelayedCoroutine != null)
        {
            StopCoroutine(interstitialAdDelayedCoroutine);
        }

        interstitialAdDelayedCoroutine = null;
        isShowFee = false;
    }
    /// <summary>
    /// 展示插屏广告--展示插屏时关闭Banner
    /// </summary>
    public void ShowInterstitialAd(bool isShowFee = false, bool ishome = false, bool isShowBanner = false)
    {
        if(!ISOPENAD)
        {
            return;
        }
        // The parameter shadows the field, hence the this. prefix; both follow-up flags are
        // cleared first so a capped or failed call leaves nothing for CloseInterstitialAdFunc to
        // act on.
        this.isShowFee = false;
        this.isShowBan = false;
        if(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum >= AdConfig.IntDayMax)
        {
            // Capped path: a feed request tries a feed ad, and a banner request tries a banner
            // with scene 2 when a feed was also asked for or 0 otherwise, so both can go up
            // together.
            if (isShowFee)
            {
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(0);
                Debug.Log(string.Format("每天可展示的插屏次数以达到上限-展示信息流--curr{0}--Max{1}", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum, AdConfig.IntDayMax));
            }
            if(isShowBanner)
            {
                UnityDoDesSingle<AdManager>.Get.ShowBanner(isShowFee?2:0);
                Debug.Log(string.Format("每天可展示的插屏次数以达到上限-展示Banner--curr{0}--Max{1}", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum, AdConfig.IntDayMax));
                return;
            }
            Debug.Log(string.Format("每天可展示的插屏次数以达到上限--curr{0}--Max{1}", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum, AdConfig.IntDayMax));
            return;
        }
        if(UnityDoDesSingle<ATSDKManager>.Get.interstitial.isReady())
        {
            // Recorded only on this path, for CloseInterstitialAdFunc to act on once the
            // interstitial closes.
            this.isShowFee = isShowFee;
            this.isShowBan = isShowBanner;
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum++;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            Debug.Log(string.Format("插屏展示成功--已展示{0}次--Max{1}",UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum,AdConfig.IntDayMax));

            // A second call while a show is still waiting cancels the earlier coroutine, so only
            // the latest one shows, though both were counted.
            if (interstitialAdDelayedCoroutine != null)
            {
                StopCoroutine(interstitialAdDelayedCoroutine);
            }
            interstitialAdDelayedCoroutine = null;

            // The countdown is paused only when the interstitial actually goes up, after the delay
            // InterstitialAdDelayed gives for a home or non-home call.
            interstitialAdDelayedCoroutine = StartCoroutine(Tool.DelayedAction(() =>
            {
                PasueFullScenecountDownTimer();
                UnityDoDesSingle<ATSDKManager>.Get.interstitial.showInterstitialAd();
            }, InterstitialAdDelayed.GetInterstitialAdDelayedTime(ishome)));
        }
        else
        {
            // Not ready: the follow-ups run at once instead of after a close.
            if (isShowFee)
            {
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd();
            }
            if (isShowBanner)
            {
                ShowBanner(isShowFee?2:0);
            }
        }
    }
    /// <summary>
    /// 关闭插屏广告
    /// </summary>
    public void CloseInterstitialAdFunc()
    {
        // Runs the follow-ups recorded at show time, then clears them and resumes the countdown
        // paused before the show.
        if (isShowFee)
        {
            ShowFeedAd();
        }
        if (isShowBan)
        {
            ShowBanner(isShowFee?2:0);
        }
        this.isShowFee = false;
        this.isShowBan = false;
        ContinueFullScenecountDownTimer();
    }

    public AdPlatform GetFeePlatform()
    {
        return UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.get();
    }
    /// <summary>
    /// 展示信息流
    /// </summary>
    /// <param name="showEnum">banner显示条件  0:主页;1:结算;2:弹窗页面</param>
    public bool ShowFeedAd(int showEnum =0)
    {
        if (!ISOPENAD)
        {
            return false;
        }
        // feeDayNum rises only when showNative succeeds, so banner fallbacks do not use up the
        // feed quota; the result is true when either a feed or a banner went up.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum >= AdConfig.FeeDayMax)
        {
            Debug.Log(string.Format("每天可展示的信息流次数以达到上限--curr{0}--Max{1}",UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum,AdConfig.FeeDayMax));
            if (ShowBanner(showEnum))
            {
                return true;
            }
            return false;
        }
        Debug.Log("SHOW----展示信息流");
        
        if (UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.showNative(showEnum))
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum++;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            Debug.Log(string.Format("信息流展示成功--已展示{0}次--Max{1}",UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum,AdConfig.FeeDayMax));
            return true;
        }
        else
        {
            if (ShowBanner(showEnum))
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 关闭信息流
    /// </summary>
    public void DisFeedAd()
    {
        if (!ISOPENAD)
        {
            return;
        }
        Debug.Log("DIS----关闭信息流");
        // Removes both kinds because ShowFeedAd may have put up a banner in place of the feed.
        CloseBanner();
        UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.cleanView();
    }

    /// <summary>
    /// The interval rule applies only once today's view count reaches StartAdIntervalIndex (1000 by
    /// default) and the SDK's next platform equals the last one shown. The first such request
    /// starts a DateTimeTimer and is refused; later ones are refused with the remaining time until
    /// UpdateCurrentTime reports the wait is over, which clears the timer and lets the video go.
    /// </summary>
    private void SelectAd()
    {
        AdPlatform platform = UnityDoDesSingle<ATSDKManager>.Get.vidoeScenes.GetRewardvideoPlatform();
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum >= StartAdIntervalIndex)
        {
            Debug.Log("间隔--要展示的平台--" + platform.ToString());
            if (platform != AdPlatform.DEFAULT)
            {
                if (platform == lateAdPlatform)
                {
                    if (_dateTimeTimer != null)
                    {
                        //已经初始化计时器
                        if (!_dateTimeTimer.UpdateCurrentTime())
                        {
                            Tooltip.ShowTooltip($"稍作休息，请{(int)_dateTimeTimer.GetTimeSpan().TotalSeconds}秒后点击！");
                            return;
                        }
                        else
                        {
                            _dateTimeTimer = null;
                        }
                    }
                    else
                    {
                        _dateTimeTimer = new DateTimeTimer("视频间隔", StartAdIntervalTime, 0, 0);
                        _dateTimeTimer.Start();
                        Tooltip.ShowTooltip($"稍作休息，请{StartAdIntervalTime}秒后点击！");
                        return;
                    }
                }
            }
        }

        

        // A shown video takes the lock again until GetReward releases it. lateAdPlatform and the
        // timer are updated whether or not the video showed.
        if (!UnityDoDesSingle<ATSDKManager>.Get.vidoeScenes.showVideo())
        {
            Tooltip.ShowTooltip("广告未加载完成,请再次点击");
        }
        else
        {
            isBeReawrd = true;
        }

        lateAdPlatform = platform;
        _dateTimeTimer = null;
    }

    #region 下载任务奖励板块

    /// <summary>
    /// 允许任务奖励
    /// </summary>

    public void ShowDownLoadTaskReward()
    {
        if (!ISOPENAD)
        {
            return;
        }

        // With all three switches off nothing happens; otherwise a slot whose copied switch is off
        // is skipped by advancing and retrying.
        if (!IsCsjDownLoadTaskCanShow && !IsYlbDownLoadTaskCanShow && !IsOneWayDownLoadTaskCanShow)
            return;

        if (!downLoadTaskSwitchList[DownLoadTaskRewardInedx])
        {
            DownLoadTaskLoadError();
            return;
        }
        // Tells DownLoadTaskTool which platform slot this show belongs to.
        UnityDoDesSingle<DownLoadTaskTool>.Get.StartTaskPlatform = DownLoadTaskRewardInedx;

        // DownLoadTaskList holds one slot per switch (CSJ, YLB, OneWay), filled in
        // InitDownLoadTaskConfig.
        DownLoadTaskList[DownLoadTaskRewardInedx]();
        Debug.Log("展示下载任务广告--" + DownLoadTaskRewardInedx);

        isDownLoadTask = true;
    }
    /// <summary>
    /// 下一个下载奖励类型
    /// </summary>
    public void NextDownLoadTaskReward()
    {
        // Round-robin over the slots: 0, 1, 2, then back to 0.
        DownLoadTaskRewardInedx++;
        if (DownLoadTaskRewardInedx >= DownLoadTaskList.Count)
        {
            DownLoadTaskRewardInedx = 0;
        }
    }
    /// <summary>
    /// 更换下载任务类型--(自动累计  惰性    用于轮询)
    /// </summary>
    public void DownLoadTaskLoadError()
    {
        // Moves to the next platform and retries at once, so a platform that failed to load hands
        // over to the next one.
        NextDownLoadTaskReward();
        ShowDownLoadTaskReward();
    }

    private void InitDownLoadTaskConfig()
    {
        // Slot order matches the switch list below: 0 Csj, 1 Ylb, 2 OneWay.
        DownLoadTaskList = new List<Action>() { () => ShowDownLoadTaskAd(AdConfig.Csj.RewardVideoPosId), () => ShowDownLoadTaskAd(AdConfig.Ylb.RewardVideoPosId), () => ShowDownLoadTaskAd(AdConfig.OneWay.RewardVideoPosId) };

        // The bools are copied by value, so this list is a snapshot taken at init; later changes
        // to the public switches reach only the all-off check.
        downLoadTaskSwitchList = new List<bool>() { IsCsjDownLoadTaskCanShow, IsYlbDownLoadTaskCanShow, IsOneWayDownLoadTaskCanShow };
    }

    /// <summary>
    /// 展示该平台的下载任务激励视频;未加载完成时提示再点,加载后下次可播
    /// </summary>
    private void ShowDownLoadTaskAd(string placementId)
    {
        if (AnyThinkAds.Api.ATRewardedVideo.Instance.hasAdReady(placementId))
            AnyThinkAds.Api.ATRewardedVideo.Instance.showAd(placementId);
        else
            Tooltip.ShowTooltip("广告未加载完成,请再次点击");
        AnyThinkAds.Api.ATRewardedVideo.Instance.loadVideoAd(placementId, null);
    }
    #endregion
}

/// <summary>
/// 广告提拉控制
/// </summary>
public class Adup
{
    /// <summary>
    /// 概率提拉
    /// </summary>
    private static float ratio = 0.7f;
    /// <summary>
    /// 最小提拉时间
    /// </summary>
    private static float updelayedTimeMin = 0.6f;
    /// <summary>
    /// 最大提拉时间
    /// </summary>
    private static float updelayedTimeMax = 1;

    /// <summary>
    /// GetDelayedTime compares this with GameDataModel.feeDayNum.
    /// </summary>
    private static int feeIndex = 20;

    /// <summary>
    /// Reads "AdupConfig" as four '-'-separated values in order: feeIndex, ratio, min time, max
    /// time, for example "20-0.7-0.6-1". Each field is assigned as it is parsed, so a bad third
    /// value keeps the new feeIndex and ratio but the old times. No value can carry a minus sign,
    /// since '-' is the separator.
    /// </summary>
    [InitConfig]
    public static void Init(JsonData jsonData)
    {
        try
        {
            var adup = jsonData["AdupConfig"].ToString().Split('-');
            //第几天开始提拉
            feeIndex = int.Parse(adup[0]);
            //提拉概率
            ratio = float.Parse(adup[1]);
            //最小提拉时间
            updelayedTimeMin = float.Parse(adup[2]);
            //最大提拉时间
            updelayedTimeMax = float.Parse(adup[3]);
            Debug.Log("获取提拉配置--" + jsonData["AdupConfig"].ToString());
        }
        catch (System.Exception e)
        {
            Debug.LogError("获取提拉配置错误--"+e.Message);
        }
    }
    /// <summary>
    /// 获取插屏广告展示延迟
    /// </summary>
    /// <returns></returns>
    public static float GetDelayedTime()
    {
        // Above the threshold the delay is skipped with probability 1 − ratio (30% with 0.7).
        // Otherwise, and always at or below it, a float from min to max + 0.1 is drawn, 0.6 to 1.1
        // by default, with both ends inclusive for float Random.Range.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum > feeIndex)
        {
            if (UnityEngine.Random.value > ratio)
            {
                return 0;
            }

            return UnityEngine.Random.Range(updelayedTimeMin, updelayedTimeMax + 0.1f);
        }
        return UnityEngine.Random.Range(updelayedTimeMin, updelayedTimeMax + 0.1f);
    }
}
