/*
 * An hb reward popup driven by HbAwardPanelData. Open picks the title sprite by AwardEnum, shows a
 * feed ad or an interstitial depending on the kind, and wires three buttons that each close the
 * panel and call GetAction. The get button credits hbNum through HttpTool and GameDataManager, and
 * the give-up button credits nothing. The multiply button, shown only when multiple is not 1,
 * credits hbNum times multiple after a rewarded ad. Hide removes both ad types.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class HbAwardPanelData : BaseUIData
{
    public HbAwardEnum AwardEnum;
    public int hbNum;
    public Action GetAction;

    /// <summary>
    /// Passed to ShowFeedAd, and only for the award kind.
    /// </summary>
    public int feeEnum;
    /// <summary>
    /// The default of 1 hides the multiply and give-up buttons.
    /// </summary>
    public int multiple=1;

}

public class HbAwardPanel : BaseUI
{
    public Sprite[] AwardEnumSprites;
    public Text hb_text;
    public Button get_button;
    public Button duobei_button;
    /// <summary>
    /// Loads values serialized under zhijeiGet_button into this field.
    /// </summary>
    [FormerlySerializedAs("zhijeiGet_button")]
    public Button fangqiGet_button;
    public Image tianJiangGo;

    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Init()
    {
        base.Init();
    }
    HbAwardPanelData mydata;
    bool IsKUAISHOU;
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        mydata = data as HbAwardPanelData;
        // AwardEnumSprites is indexed by the enum's integer value, so its order must match
        // HbAwardEnum.
        tianJiangGo.sprite = AwardEnumSprites[(int)mydata.AwardEnum];
        tianJiangGo.SetNativeSize();

        IsKUAISHOU = false;
        if (UnityDoDesSingle<AdManager>.Get.GetFeePlatform() == AdPlatform.KUAISHOU)
        {
            IsKUAISHOU = true;
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() => {
                IsKUAISHOU = false;
            }, FeeIntervalPanel.KuaishouDel);
        }

        switch (mydata.AwardEnum)
        {
            case HbAwardEnum.award:
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(mydata.feeEnum);
                break;
            case HbAwardEnum.tianjiang:
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true, false, true);
                break;
            case HbAwardEnum.qipao:
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true,false,false);
                break;
        }




        // The give-up button starts hidden and is passed to Tool.DelayedOpenGo only when the
        // multiply option exists.
        duobei_button.gameObject.SetActive(mydata.multiple != 1);
        fangqiGet_button.gameObject.SetActive(false);
        if (mydata.multiple != 1)
        {
            StartCoroutine(Tool.DelayedOpenGo(fangqiGet_button.gameObject,2));
        }

        

        hb_text.text = mydata.hbNum.ToString();

        // Without clearing, each reopen would add another handler, and a single tap would credit
        // once per open.
        get_button.onClick.RemoveAllListeners();
        fangqiGet_button.onClick.RemoveAllListeners();
        duobei_button.onClick.RemoveAllListeners();

        get_button.onClick.AddListener(() => 
        {
            if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }

            UnityDoDesSingle<HttpTool>.Get.AddPacket(mydata.hbNum);
            UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbNum, false);
            UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
            mydata.GetAction?.Invoke();
        });

        fangqiGet_button.onClick.AddListener(() => 
        {
            if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }

            UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
            mydata.GetAction?.Invoke();
        });

        duobei_button.onClick.AddListener(() => 
        {
            if (IsKUAISHOU) { Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。"); return; }

            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
            {

                // Credits hbNum times multiple (for example, 100 × 3 = 300), ignoring the ad's
                // hbNum. The ad's fakeAward goes to gold.
                UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbNum * mydata.multiple, true);
                UnityDoDesSingle<GameDataManager>.Get.AddGlod(fakeAward);
                UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
                mydata.GetAction?.Invoke();
            }, false);
        });
    }

    public override void Hide()
    {
        base.Hide();
        // Stops any delayed interstitial and removes a feed ad, covering every kind Open may have
        // shown.
        UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
}
