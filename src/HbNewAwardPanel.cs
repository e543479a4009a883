/*
 * Shows a red-envelope award panel whose picture, buttons and hint bubble depend on the
 * HbNewAwardPaneEnum value in the HbNewAwardPanelData passed to Open. Open shows an interstitial
 * ad and wires the back and main buttons. On the Kuaishou fee platform it blocks both buttons
 * until a delayed callback clears IsKUAISHOU. The main button plays a reward ad whose callback
 * hides the panel, credits hb and gold and opens AwardPanel, while the back button hides the panel
 * and runs BackAction. Hide stops the interstitial delay and removes the feed ad.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class HbNewAwardPanel : BaseUI
{
    public Sprite[] main_sprites;
    public Sprite[] bubbleTooltiSprites;

    public Image main_image;
    public GameObject tooltop_go;
    public GameObject moren_go;
    public Button back_button;

    Coroutine downtime;
    /// <summary>
    /// True from an Open on the Kuaishou platform until the FeeIntervalPanel.KuaishouDel delay
    /// ends; while it is true, both click handlers show a tooltip and return.
    /// </summary>
    bool IsKUAISHOU;
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        var mydata = data as HbNewAwardPanelData;
        UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true);
        IsKUAISHOU = false;
        if (UnityDoDesSingle<AdManager>.Get.GetFeePlatform() == AdPlatform.KUAISHOU)
        {
            IsKUAISHOU = true;
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() => { IsKUAISHOU = false; }, FeeIntervalPanel.KuaishouDel);
        }
        // Listeners are cleared before adding because Open runs on every show and each lambda
        // captures that call's mydata; without clearing, a later click would also run the handler
        // from an earlier Open.
        back_button.onClick.RemoveAllListeners();
        back_button.onClick.AddListener(() =>
        {
            if (IsKUAISHOU)
            {
                Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.HideUI<HbNewAwardPanel>();
            mydata.BackAction?.Invoke();
            UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
        });
        // Assigns the same UnityEvent object, so the tooltip button runs whatever listeners
        // back_button holds, including ones added later.
        tooltop_go.GetComponent<Button>().onClick = back_button.onClick;
        moren_go.gameObject.SetActive(false);
        // The bubble hint appears only for the Bubble type once GetBubbleHbNum reaches 10, with a
        // random sprite picked on each Open; the int overload of Random.Range excludes its upper
        // bound, so the index stays inside the array.
        if (BubbleHbItem.GetBubbleHbNum >= 10 && mydata.HbNewAwardPaneEnum == HbNewAwardPaneEnum.Bubble)
        {
            moren_go.gameObject.SetActive(true);
            moren_go.GetComponent<Image>().sprite = bubbleTooltiSprites[UnityEngine.Random.Range(0, bubbleTooltiSprites.Length)];
            moren_go.GetComponent<Image>().SetNativeSize();
        }
        tooltop_go.gameObject.SetActive(mydata.HbNewAwardPaneEnum == HbNewAwardPaneEnum.Surprise);
        back_button.gameObject.SetActive(mydata.HbNewAwardPaneEnum != HbNewAwardPaneEnum.Messy);
        // The enum's integer value indexes main_sprites, so the array order must match the enum
        // order.
        main_image.sprite = main_sprites[(int)mydata.HbNewAwardPaneEnum];

        main_image.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        main_image.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            if (IsKUAISHOU)
            {
                Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                return;
            }
            UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hb, fakeAward) =>
            {
                UnityDoDesSingle<UIManager>.Get.HideUI<HbNewAwardPanel>();
                // hb comes from the ad callback and is truncated to int both for AddHb and for the
                // AwardPanel display.
                UnityDoDesSingle<GameDataManager>.Get.AddHb((int)hb);
                UnityDoDesSingle<GameDataManager>.Get.AddGlod(fakeAward);
                mydata.GetAction?.Invoke();
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
                {
                    getEnmu = GetEnmu.Confirm,
                    hbMoney = (int)hb,
                    Gold = fakeAward,
                    isOpenTian = true,
                    isUp = true
                });
            });
        });
    }
    public override void Hide()
    {
        base.Hide();
        if(downtime!=null)
            StopCoroutine(downtime);
        UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
}
