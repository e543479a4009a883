/*
 * First red-envelope screen. Open resets the hand and button visuals, then requests the award
 * amounts through HttpTool.InitAward using the current eCPM. The IsCanOpen flag keeps the open
 * button blocked until that callback arrives. Pressing open shows the opened envelope with both
 * amounts and a feed ad, marks the guide as finished, saves the data model and reports guide step
 * 1. Hide sets GameManager.IsOpenFee, removes the feed ad and flips adEnum.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OpenHbPanel : BaseUI
{
    public GameObject shou;
    //打开红包后的界面
    public GameObject chaiHb;
    //抬手
    public GameObject shou2;
    public Button next;
    public Button open;
    public Button tixian;

    public Sprite sprite;

    public Text getnum, getfakenum, sumnum;
    private bool adEnum;

    private float fristHbAward;

    private float fristFakeHbAward;

    private bool IsCanOpen = true;

    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Init()
    {
        base.Init();
        next.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<OpenHbPanel>();
        });
        tixian.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<OpenHbPanel>();
        });
    }


    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        IsCanOpen = true;
        open.gameObject.SetActive(true);
        next.gameObject.SetActive(false);
        chaiHb.gameObject.SetActive(false);
        shou2.SetActive(false);
        shou.SetActive(true);
        
        tixian.GetComponent<Image>().sprite = sprite;
        // Cleared right after being set to true above, so the open button stays blocked until the
        // InitAward callback sets the flag again.
        IsCanOpen = false;

        var ecpm = UnityDoDesSingle<ATSDKManager>.Get.GetEcpm();
        UnityDoDesSingle<HttpTool>.Get.InitAward(ecpm, (hb, fakehb) =>
        {
            fristHbAward = hb;
            fristFakeHbAward = fakehb;
            IsCanOpen = true;
        });

        // This listener is added on every Open, in place of the one an earlier Open added.
        open.onClick.RemoveAllListeners();
        open.onClick.AddListener(() =>
        {
            if (!IsCanOpen)
            {
                Tooltip.ShowTooltip("正在获取新手奖励数据，请稍后在点击");
                return;
            }

            chaiHb.SetActive(true);
            shou2.SetActive(true);
            getnum.text = fristHbAward.ToString();
            getfakenum.text = fristFakeHbAward.ToString();
            UnityDoDesSingle<AdManager>.Get.ShowFeedAd(0);
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide = true;
            // Saving straight after setting IsFinishGuide persists the finished guide before
            // UpGuidin is called.
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            UnityDoDesSingle<HttpTool>.Get.UpGuidin(1);
        });
    }

    public override void Hide()
    {
        base.Hide();
        GameManager.IsOpenFee = true;
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
        adEnum = !adEnum;
    }
}
