using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lucky wheel screen; an interstitial is queued on open and banner and home ads are handled on
/// close.
/// </summary>
public class LuckTurntableCanvas : BaseUI
{
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        AlveVioSingle<AdManager>.Get.ShowInterstitialAd(false);
    }

    public override void Hide()
    {
        base.Hide();
        AlveVioSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        AlveVioSingle<AdManager>.Get.CloseBanner();
        AlveVioSingle<AdManager>.Get.ShowHomeInterstitialAd();
    }
}
