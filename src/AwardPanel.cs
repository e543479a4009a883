/*
 * Shows a reward popup set up by AwardPanelData. Init wires the back button and records the
 * frame's resting position. Each Open resets the icons, texts and get-button listeners, then
 * chooses one of four claim flows from getEnmu. Direct credits gold and hb when the panel opens;
 * Confirm credits nothing itself; Ads and Common credit whatever a rewarded ad's callback returns,
 * and Common also offers a smaller claim with no ad. Open also decides which ad to show, and Hide
 * tears those ads down. On the KUAISHOU fee platform the claim buttons are locked for a delay
 * after opening.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AwardPanel : BaseUI
{
    public override string UIPrefabName => "AwardPanel";

    public override string UIDescribe => "通用的奖励页面";

    public Button back;
    public Button getAward;
    public Button minGetAward;
    public Text awardNum_text;
    public Text tishiyue_text;
    public Text hbNum_text;

    public Image awardIcon;
    public Image newawardIcon;
    public Image hbIcon;

    public Sprite[] icons;

    public Sprite[] get_but_icon;

    public int multiple = 2;
    /// <summary>
    /// Handle of the delayed feed-ad coroutine started by isUp opens. It is set back to null when
    /// the coroutine runs or in Hide, so Hide only stops a live one.
    /// </summary>
    Coroutine coroutine;

    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
        });
        // The frame's designed position. It is restored on every Open and when the isUp timer
        // manages to show its feed ad.
        kuangPoint = kuang.localPosition;
    }
    bool adEnum;
    int isopenFeedIndex;
    bool isRandOpenAd;
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        // A null data returns before anything below runs, so the texts and button listeners from
        // the previous open stay in place.
        if (data == null) { return; }
        AwardPanelData mydata = data as AwardPanelData;
        // The flag is reset first so a lock from an earlier open does not carry over. On KUAISHOU
        // it is set, and DelayedUtility clears it after FeeIntervalPanel.KuaishouDel. Every claim
        // handler shows a tooltip and returns while it is set.
        IsKUAISHOU = false;
        if (UnityDoDesSingle<AdManager>.Get.GetFeePlatform() == AdPlatform.KUAISHOU)
        {
            Debug.Log("是快手插屏不能点击了");
            IsKUAISHOU = true;
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() =>
            {
                IsKUAISHOU = false;
            }, FeeIntervalPanel.KuaishouDel);
        }

        awardIcon.gameObject.SetActive(true);
        newawardIcon.gameObject.SetActive(false);
        kuang.transform.localPosition = kuangPoint;
        if (mydata.isUp)
        {
            kuang.transform.localPosition = Vector3.zero;
            //上滑出插屏，没有点击页面，只能做定时.
            float t = Adup.GetDelayedTime();

            // With a nonzero delay from Adup, the feed ad is tried after t seconds. The frame
            // moves back and banner 2 shows only if ShowFeedAd returns true. A zero delay shows
            // banner 0 at once and keeps the frame centered.
            if (t != 0)
            {
                coroutine = StartCoroutine(Tool.DelayedAction(() =>
                {
                    if (UnityDoDesSingle<AdManager>.Get.ShowFeedAd(1))
                    {
                        kuang.transform.localPosition = kuangPoint;
                        UnityDoDesSingle<AdManager>.Get.ShowBanner(2);
                    }

                    coroutine = null;
                }, t));

            }
            else {

                UnityDoDesSingle<AdManager>.Get.ShowBanner(0);
            }
        }
        else {
            // Non-isUp opens show an interstitial only when StartGuid returns false.
            if (!UnityDoDesSingle<GuidanceManager>.Get.StartGuid())
            {
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true, false, true);
            }
        }

        // Open adds new closures over this open's mydata each time, so without clearing, an
        // earlier open's handler would also fire on a tap.
        getAward.onClick.RemoveAllListeners();
        hbIcon.gameObject.SetActive(mydata.Gold > 0);
        hbNum_text.text = mydata.Gold.ToString();

        // A positive hbMoney shows icons[1] and a balance line built from GameDataManager's total
        // HbMoney and its Tool.ConvertRMB value. Otherwise the panel shows icons[2] and hides the
        // line.
        if (mydata.hbMoney > 0)
        {
            awardIcon.sprite = icons[1];
            tishiyue_text.gameObject.SetActive(true);
            tishiyue_text.text = string.Format("当前余额：{0}元宝≈{1}元", UnityDoDesSingle<GameDataManager>.Get.HbMoney, Tool.ConvertRMB(UnityDoDesSingle<GameDataManager>.Get.HbMoney));
        }
        else
        {
            awardIcon.sprite = icons[2];
            tishiyue_text.gameObject.SetActive(false);
        }
        awardIcon.SetNativeSize();
        awardNum_text.text = mydata.hbMoney.ToString();

        // A positive Tooltip count replaces the hb number in the big text. On claim, the same
        // count is added to the stored hint count.
        if (mydata.Tooltip > 0)
        {
            awardNum_text.text = mydata.Tooltip.ToString();
        }

        switch (mydata.getEnmu)
        {
            case GetEnmu.Direct:
            case GetEnmu.Confirm:
                // Direct uses button sprite 1 and Confirm uses sprite 3.
                getAward.GetComponent<Image>().sprite = get_but_icon[mydata.getEnmu == GetEnmu.Direct ? 1 : 3];
                if (mydata.getEnmu == GetEnmu.Direct)
                {
                    // Direct credits gold and hb here, before any tap. Its button then only closes
                    // the panel and notifies the caller.
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney, true);
                }

                back.gameObject.SetActive(false);
                minGetAward.gameObject.SetActive(false);
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }

                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                    if (mydata.Tooltip > 0)
                    {
                        // The stored count defaults to 3 when it was never saved. For example,
                        // default 3 plus Tooltip 2 saves 5.
                        int tishicishu = PlayerPrefs.GetInt("提示次数", 3);
                        tishicishu += mydata.Tooltip;
                        PlayerPrefs.SetInt("提示次数", tishicishu);
                    }

                    //给天降弹窗

                    if (mydata.getEnmu == GetEnmu.Confirm && mydata.isOpenTian)
                    {
                        // Confirm with isOpenTian hands GetAction and the home interstitial to a
                        // follow-up HbAwardPanel of kind tianjiang. That panel's hb amount is
                        // drawn from GameManager.TianjiangHbAward.Range(). Every other case runs
                        // GetAction immediately.
                        UnityDoDesSingle<UIManager>.Get.OpenUI<HbAwardPanel>(new HbAwardPanelData()
                        {
                            AwardEnum = HbAwardEnum.tianjiang,
                            GetAction = () =>
                            {
                                mydata.GetAction?.Invoke(mydata.hbMoney, mydata.Gold);
                                UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
                            },
                            hbNum = (int)GameManager.TianjiangHbAward.Range()
                        });
                    }
                    else
                    {
                        mydata.GetAction?.Invoke(mydata.hbMoney, mydata.Gold);
                    }

                    // Without the follow-up panel, Confirm shows the home interstitial here. With
                    // it, the follow-up's callback shows it, so it appears once either way.
                    if (mydata.getEnmu == GetEnmu.Confirm && !mydata.isOpenTian)
                    {
                        UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
                    }
                    // The guide is advanced and restarted after every Direct or Confirm claim.
                    UnityDoDesSingle<GuidanceManager>.Get.NextGuid();
                    UnityDoDesSingle<GuidanceManager>.Get.StartGuid();
                });

                break;
            case GetEnmu.Ads:
                getAward.GetComponent<Image>().sprite = get_but_icon[2];
                minGetAward.gameObject.SetActive(false);
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }
                    // AdAdsFront runs before the ad is requested. The ad callback's hbNum and
                    // fakeAward, not the data's amounts, are credited and passed to GetAction.
                    mydata.AdAdsFront?.Invoke();
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
                    {
                        UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                        UnityDoDesSingle<GameDataManager>.Get.AddGlod(fakeAward);
                        UnityDoDesSingle<GameDataManager>.Get.AddHb((int)hbNum, true);
                        mydata.GetAction?.Invoke((int)hbNum, fakeAward);
                    }, false);
                });
                // Back starts hidden and is handed to Tool.DelayedOpenGo with 2 to be shown later.
                StartCoroutine(Tool.DelayedOpenGo(back.gameObject, 2));
                back.gameObject.SetActive(false);
                break;
            // Common swaps in newawardIcon and a fixed top-prize text, hides back, and offers two
            // claims. getAward credits the rewarded ad's result. minGetAward credits mydata.Gold
            // plus GameManager.GetCommonGetHb() without an ad and reports 0 as GetAction's second
            // value.
            case GetEnmu.Common:
                getAward.GetComponent<Image>().sprite = get_but_icon[0];
                awardNum_text.text = "最高可获得3000红包币";
                awardIcon.gameObject.SetActive(false);
                hbIcon.gameObject.SetActive(false);
                newawardIcon.gameObject.SetActive(true);
                // Only this case adds a minGetAward listener; the other cases hide that button
                // instead.
                minGetAward.onClick.RemoveAllListeners();
                back.gameObject.SetActive(false);
                minGetAward.gameObject.SetActive(true);
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }
                    mydata.AdCommonFront?.Invoke();
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
                    {

                        UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                        UnityDoDesSingle<GameDataManager>.Get.AddGlod(fakeAward);
                        UnityDoDesSingle<GameDataManager>.Get.AddHb((int)hbNum, true);
                        mydata.GetAction?.Invoke((int)hbNum, fakeAward);
                    }, false);
                });

                minGetAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }
                    float hbNum = GameManager.GetCommonGetHb();
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb((int)hbNum, false);
                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();

                    mydata.GetAction?.Invoke((int)hbNum, 0);
                });
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Frame that isUp opens move to the center.
    /// </summary>
    public Transform kuang;
    Vector3 kuangPoint;
    bool IsKUAISHOU;

    /// <summary>
    /// Removes the feed ad and stops the pending isUp timer, so it cannot show an ad or move the
    /// frame after the panel closes. It also stops any delayed interstitial.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
        if (coroutine!=null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = null;
        UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
    }
}
