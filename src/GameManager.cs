using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏管理: the game's switches and award settings, and the level state.
/// </summary>
public class GameManager : UnityDoDesSingle<GameManager>
{
    public static GameManager Ins => Get;

    /// <summary>
    /// 网络是否可用
    /// </summary>
    public static bool IsHaveWifi;
    /// <summary>
    /// 注册了几天 / 注册时间
    /// </summary>
    public static int createDay;
    public static DateTime createDateTime;
    /// <summary>
    /// 微信appid (sent as appcode)
    /// </summary>
    public static string WXID = "YOUR_WX_APP_ID";
    /// <summary>
    /// 已开始过一关
    /// </summary>
    public static bool IsOneUp;
    /// <summary>
    /// 去设置了广告权限
    /// </summary>
    public static bool IsOpenSing;
    /// <summary>
    /// 开启信息流
    /// </summary>
    public static bool IsOpenFee;
    /// <summary>
    /// 在主页
    /// </summary>
    public static bool IsGoMain;
    /// <summary>
    /// 设置广告权限的奖励
    /// </summary>
    public static int HBCheatsAward = 1000;
    /// <summary>
    /// 每天最多看几次激励视频
    /// </summary>
    public static int EveryDayMaxAdNum = 100;
    /// <summary>
    /// 新用户提现需要观看的视频数
    /// </summary>
    public static int OneWithdrawNeedAdNum = 5;
    /// <summary>
    /// 老用户按提现金额(分)需要观看的视频数
    /// </summary>
    public static Dictionary<int, int> WithdrawAdNeedNum = new Dictionary<int, int>
    {
        { 30, 10 }, { 50, 20 }, { 100, 40 }, { 500, 100 }, { 1000, 200 }, { 2000, 400 }
    };
    /// <summary>
    /// 天降红包 / 在线奖励的区间
    /// </summary>
    public static Vector2 TianjiangHbAward = new Vector2(100, 300);
    public static Vector2 OnLineMaxMoneyAward = new Vector2(100, 200);
    public static Vector2 OnLineMinMoneyAward = new Vector2(50, 100);
    /// <summary>
    /// 普通领取的红包区间 / 金币系数
    /// </summary>
    static Vector2 CommonGetHbAward = new Vector2(10, 30);
    static float CoinFactor = 1;

    /// <summary>
    /// 正在结算本关
    /// </summary>
    public bool IsSettlement;

    public static float GetCoinFactor()
    {
        return CoinFactor;
    }

    /// <summary>
    /// 普通领取的红包数
    /// </summary>
    public static float GetCommonGetHb()
    {
        return CommonGetHbAward.Range() * GetCoinFactor();
    }

    /// <summary>
    /// 游戏启动: managers, daily reset, home screen, login (then LoginOver), ads, update checks and
    /// music.
    /// </summary>
    void Start()
    {
        GameDataModel model = UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
        if (model.LastResetDay != DateTime.Today)
        {
            InitConfigTool.Init(typeof(DailyResetAttribute), null);
        }

        IsGoMain = true;
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>();
        StartCoroutine(UnityDoDesSingle<GoWorkPanle>.Get.UpdateGame());
        UnityDoDesSingle<OffLineTimer>.Get.Init();

        HttpTool http = UnityDoDesSingle<HttpTool>.Get;
        if (string.IsNullOrEmpty(model.Token))
        {
            // 新用户: 注册后微信登录
            http.Register(() => UnityDoDesSingle<UIManager>.Get.OpenUI<WXLoginPlane>());
        }
        else
        {
            http.Login(LoginOver);
            http.RefreshWebDownLoadTaskData();
        }

        UnityDoDesSingle<ATSDKManager>.Get.Init();
        UnityDoDesSingle<AdManager>.Get.ShowSplashAd();
        UnityDoDesSingle<AdManager>.Get.InitializeAllAd();
        http.RefreshApk();
        http.RefreshReStartApp(true);
        UnityDoDesSingle<RecommendTool>.Get.InitWebData();
        UnityDoDesSingle<AudioManager>.Get.PlayBg(AudioClipConfig.BgClip);
        GetCheatsAward();
    }

    /// <summary>
    /// 登录完成后: the energy grid starts from the saved one, and a player who has not finished the
    /// guide gets it with the first red packet.
    /// </summary>
    public void LoginOver()
    {
        FindObjectOfType<CoreBase>().Init();
        if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide)
        {
            // 引导在红包之前开始: opening the red packet records the guide as finished, and it shows above the mask
            FindObjectOfType<GatherCore>().Isguid();
            UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            GetCheatsAward();
            UnityDoDesSingle<HttpTool>.Get.RefreshReStartApp();
        }
    }

    /// <summary>
    /// 从设置页面回来, 已设置广告权限则发放奖励 (once)
    /// </summary>
    void GetCheatsAward()
    {
        GameDataModel model = UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
        if (!model.IsGoSetting || !JudgeInstall())
        {
            return;
        }
        model.IsGoSetting = false;
        JsonTool.Save(model);
        UnityDoDesSingle<HttpTool>.Get.AddPacket(HBCheatsAward);
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
        {
            hbMoney = HBCheatsAward,
            getEnmu = GetEnmu.Direct,
        });
    }

    /// <summary>
    /// 是否已设置广告权限 (asked of the Android side)
    /// </summary>
    public bool JudgeInstall()
    {
        return Tool.GetActivity().Call<bool>("JudgeInstall");
    }

    /// <summary>
    /// 打开设置广告权限的页面
    /// </summary>
    public void OpenInstallMenu()
    {
        Tool.GetActivity().Call("OpenInstallMenu");
    }
}
