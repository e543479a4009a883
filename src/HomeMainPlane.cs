/*
 * Drives the main home screen. Init binds the menu buttons, subscribes the gold and red-envelope
 * labels to GameDataManager update events and loads the WeChat avatar. Open decides whether the
 * cheats button is visible. Most buttons follow the same guard order: refuse while a level
 * settlement is in progress, then refuse without network, and otherwise open their panel through
 * UIManager. Three buttons share the withdraw handler. StartGame checks the isCanStartGame flag
 * and the daily level cap before advancing the guide and hiding MenuPanel.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class HomeMainPlane : BaseUI
{
    //菜单栏
    //金币
    public Text glod_text;
    //红包
    public Text hbMoney_text;
    //等级
    public Text levelGrade_text;
    public Text hbTootip_text;
    public RawImage icon;
    public Button start;
    public Button openMy;
    public Button signBut;
    public Button lotteryBut;
    public Button gowordBut;
    public Button Withdrawbut;
    public Button Withdrawbut2;
    public Button mijiBut;
    public Button downloadtaskbut;
    public Transform upmenu;
    public Transform powerSlider;
    public Transform head;
    public Transform onelineAward;

    private UpgradeMenu upgradeMenu;
    /// <summary>
    /// 菜单升级页面的原始坐标点
    /// </summary>
    private Vector3 upPoint, powerPoint, headPoint, signButPoint, onelineAwardPoint, lotteryButPoint,
        gowordPoint, mijiButPoint, downloadtaskPoint;

    public GameObject hongdian1, hongdian2, hongdian3, hongdian4;

    /// <summary>
    /// Reset to false on every Open; StartGame returns at once while it is false.
    /// </summary>
    private bool isCanStartGame;

    public override string UIPrefabName
    {
        get { return "MainPlane"; }
    }

    public override string UIDescribe
    {
        get { return "游戏主界面"; }
    }

    public override void Init()
    {
        base.Init();
        start.onClick.AddListener(()=> { StartGame(); });
        // Settlement is checked before network, so the settlement tooltip wins when both
        // conditions apply.
        signBut.onClick.AddListener(()=> {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<SinginCanvas>();
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        lotteryBut.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        gowordBut.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<GoWorkPanle>();
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        // Network is checked here only once, at Init; the click handler below checks it again on
        // each press.
        if(!GameManager.IsHaveWifi) Withdrawbut.gameObject.SetActive(false); 
        Withdrawbut.onClick.AddListener(() =>
        {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenWPanel(UnityDoDesSingle<GuidanceManager>.Get.IsGuid());
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        // openMy and Withdrawbut2 receive Withdrawbut's own UnityEvent object, so all three
        // buttons run the same listener.
        openMy.onClick = Withdrawbut.onClick;
        Withdrawbut2.onClick = Withdrawbut.onClick;
        mijiBut.onClick.AddListener(() =>
        {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                // JudgeInstall is evaluated at click time and its result is handed to CheatsPanel.
                UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData{IHave=GameManager.Ins.JudgeInstall()});
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        downloadtaskbut.onClick.AddListener(() => UnityDoDesSingle<UIManager>.Get.OpenUI<DownLoadTaskPanel>());

        // The subscribed lambdas write each pushed value straight into the labels; gold is a float
        // and uses default ToString formatting.
        UnityDoDesSingle<GameDataManager>.Get.GlodUpdateAction += (float n) =>
        {
            glod_text.text = n.ToString();
        };
        UnityDoDesSingle<GameDataManager>.Get.HbMoneyUpdateAction += (int n) =>
        {
            hbMoney_text.text = n.ToString();
        };

        RefreshLevelGrade_text();
        if (GameManager.IsHaveWifi)
        {
            UnityDoDesSingle<HttpTool>.Get.WXGetIcon(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl, (t) => {
                UnityDoDesSingle<GameDataManager>.Get.WxIcon = t;
                icon.texture = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
            });
        }
        // Later WeChat data refreshes replace the avatar texture; the name argument is ignored
        // here.
        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (s, t) =>
        {
            icon.texture = t;
        };
        //更新红点
        hongdian1.SetActive(PlayerPrefs.GetInt("LuckyDrow", 10) > 0);
    }

    public void RefreshLevelGrade_text()
    {
        levelGrade_text.text = $"第{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade}关";
        // n counts the levels left to the next multiple of 5. LevelGrade 12 gives 5 - 2 = 3.
        // LevelGrade 10 gives 5 - 0 = 5, the case where passing the current level earns the
        // envelope.
        int n = 5 - (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade % 5);
        if (n != 5)
        {
            hbTootip_text.text = $"还差{n}关可领取红包";
        }
        else
        {
            hbTootip_text.text = $"通过本关可领取红包";
        }
    }
    


    #region 菜单动画


    public override void Open(BaseUIData data)
    {
        base.Open(data);
        isCanStartGame = false;
        // The cheats button shows only when JudgeInstall is false and LevelGrade is at least 7.
        mijiBut.gameObject.SetActive(!GameManager.Ins.JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);
        start.transform.parent.gameObject.SetActive(true);
        start.transform.parent.gameObject.SetActive(false);
        
    }

    public void RefreshDownloadtaskbut()
    {
    }

    #endregion


    #region 开始游戏
    
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        if (!isCanStartGame)
        {
            return;
        }

        // The comparison is strict greater-than, so PassLevelNum equal to MaxPassLevelNum still
        // lets a game start.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum > UnityDoDesSingle<GameDataManager>.Get.MaxPassLevelNum)
        {
            Tooltip.ShowTooltip("已达到今日关卡上限！");
            return;
        }
        // While a guide is active, starting a game moves to the next guide step and starts it.
        if (UnityDoDesSingle<GuidanceManager>.Get.IsGuid())
        {
            UnityDoDesSingle<GuidanceManager>.Get.NextGuid();
            UnityDoDesSingle<GuidanceManager>.Get.StartGuid();
        }
        if (!GameManager.IsOneUp)
        {
            GameManager.IsOneUp = true;
        }


        UnityDoDesSingle<UIManager>.Get.HideUI<MenuPanel>();
        // Reports the level start to statistics using the current LevelGrade.
        UnityDoDesSingle<StatisticsManager>.Get.StartLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
    }
    #endregion
}
