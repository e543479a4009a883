/*
 * Cash-out panel with two withdraw groups built from the static config lists. One group works
 * against HbMoney and posts to WXPay. The other works against Gold, and its PayAction only shows a
 * tooltip. Init wires the navigation and record buttons, the ad-count event from HttpTool and the
 * payLose popup. Open pauses the background audio and the full-screen ad timer and re-initialises
 * both groups. Hide shows the home interstitial and resumes that timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithdrawPanelData : BaseUIData
{
    public bool isOne;
}

public class WithdrawPanel : BaseUI
{
    /// <summary>
    /// Values are shown divided by 100, so 30 appears as 0.3元. In HbWithdrawCategory that option
    /// needs a balance of 3000.
    /// </summary>
    public static List<WithdrawWayConfig> withdrawWayConfigs = new List<WithdrawWayConfig>
    {
        new WithdrawWayConfig{id=1,canWithdrawWayMoney=30 },
         new WithdrawWayConfig{id=2,canWithdrawWayMoney=50},
         new WithdrawWayConfig{id=3,canWithdrawWayMoney=100 },
          new WithdrawWayConfig{id=4,canWithdrawWayMoney=500 },
          new WithdrawWayConfig{id=5,canWithdrawWayMoney=1000 },
          new WithdrawWayConfig{id=6,canWithdrawWayMoney=2000 }
    };
    WithdrawWayConfig wayConfig;
    public GameObject shou;
    public GameObject payLose;
    bool isone;
    public Hint hint;
    public Text Hb_text;
    public Text fakeHb_text;
    public Text Ticket_text;
    public Text butTicket_text;
    public Button extract;
    public Button fakeextract;

    public Button play;
    public Button back;
    public Button record;
    public Transform hbSelectAwardToggleParent;
    public Transform fakeHbSelectAwardToggleParent;
    HbWithdrawCategory hbWithdrawCategory;
    HbWithdrawCategory fakehbWithdrawCategory;
    /// <summary>
    /// These thresholds apply to Gold through the same 100x rule, so 4000 needs a Gold of 400000.
    /// </summary>
    public static List<WithdrawWayConfig> fakeWithdrawWayConfigs = new List<WithdrawWayConfig>
    {
        new WithdrawWayConfig{id=1,canWithdrawWayMoney=4000 },
         new WithdrawWayConfig{id=2,canWithdrawWayMoney=10000 },
         new WithdrawWayConfig{id=3,canWithdrawWayMoney=20000 },
          new WithdrawWayConfig{id=4,canWithdrawWayMoney=50000 },
          new WithdrawWayConfig{id=5,canWithdrawWayMoney=100000 },
    };
    /// <summary>
    /// True once the day's recorded withdrawals reach three.
    /// </summary>
    private bool isWithdrawWay { get => UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum >= 3; }

    HbWithdrawCategory HbWithdrawCategory
    {
        get {
            if (hbWithdrawCategory == null)
            {
                // The group is built on first access and then reused. Each Open only re-runs Init
                // instead of adding another listener to the extract button.
                hbWithdrawCategory = new HbWithdrawCategory(Hb_text, withdrawWayConfigs, hbSelectAwardToggleParent, extract, () => UnityDoDesSingle<GameDataManager>.Get.HbMoney, () => HttpPostListConfig.WXPay, null);
            }
            return hbWithdrawCategory;
        }
    }

    HbWithdrawCategory FakeHbWithdrawCategory
    {
        get {
            if (fakehbWithdrawCategory == null)
            {
                // Because PayAction is set, DefPay never runs for this group. A click that passes
                // the checks just shows the 3999 tooltip.
                fakehbWithdrawCategory = new HbWithdrawCategory(fakeHb_text, fakeWithdrawWayConfigs, fakeHbSelectAwardToggleParent, fakeextract, () => UnityDoDesSingle<GameDataManager>.Get.Gold, () => HttpPostListConfig.WXFakePay, () => { Tooltip.ShowTooltip("需要收集3999个蛋"); });
            }
            return fakehbWithdrawCategory;
        }
    }
    public override void Init()
    {
        base.Init();
        play.onClick.AddListener(() =>
        {
            GoOnPlay();
        });
        back.onClick.AddListener(() =>
        {
            GoOnPlay();
        });
        UnityDoDesSingle<HttpTool>.Get.RefreshAdNumView += RefreshAdNumView;
        payLose.transform.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            payLose.SetActive(false);
        });
        // A rewarded ad here only sets isRefresh. The count texts change when HttpTool raises
        // RefreshAdNumView.
        payLose.transform.Find("bg/look").GetComponent<CountDownBut>().ClickAction = () =>
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.WithdrawVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
            {
                isRefresh = true;
            }, false);
        };
        record.onClick.AddListener(() =>
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<RecordPanel>(null);
        });
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<AudioManager>.Get.PauseBg();
        UnityDoDesSingle<AdManager>.Get.PasueFullScenecountDownTimer();
        // Init puts each group back on its first toggle and first config.
        this.HbWithdrawCategory.Init();
        FakeHbWithdrawCategory.Init();
    }
    private void RefreshHBView()
    {
        Hb_text.text = UnityDoDesSingle<GameDataManager>.Get.HbMoney.ToString();
    }

    private void RefreshFakeHBView()
    {
        fakeHb_text.text = UnityDoDesSingle<GameDataManager>.Get.Gold.ToString();
    }
    /// <summary>
    /// Sets the panel's own wayConfig, which IsCanWithdraw and RefreshAdNumView read. It is
    /// separate from the selection each HbWithdrawCategory keeps.
    /// </summary>
    public void Refresh(int index)
    {
        wayConfig = withdrawWayConfigs[index];
    }
    bool IsCanWithdraw()
    {
        // New users need OneWithdrawNeedAdNum total ad views. Other users need the count that
        // WithdrawAdNeedNum maps to the selected amount.
        if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AllLookAdSumNum >= GameManager.OneWithdrawNeedAdNum;
        }
        else
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AllLookAdSumNum >= GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney] || (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 6 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser);
        }
    }

    private void RefreshAdNumView(int num)
    {
        // For an option of 50, the text begins "0.5元提现需要至少" followed by the required view count.
        // The method also clears isRefresh.
        payLose.transform.Find("bg/targetNum").GetComponent<Text>().text = $"{(float)(wayConfig.canWithdrawWayMoney * 0.01)}" + $"元提现需要至少{(!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser ? GameManager.OneWithdrawNeedAdNum : GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney])}" + "次观看视频";
        payLose.transform.Find("bg/currNum").GetComponent<Text>().text = $"当前观看<color=red>{num}</color>次";
        isRefresh = false;
    }
    private void RefreshAdNumView()
    {
        // Overload that uses the saved total of watched ads.
        RefreshAdNumView(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AllLookAdSumNum);
    }

    void GoOnPlay()
    {
        UnityDoDesSingle<UIManager>.Get.HideUI<WithdrawPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
    }

    bool isRefresh;
    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
        UnityDoDesSingle<AdManager>.Get.ContinueFullScenecountDownTimer();
    }
}
