/*
 * Opens the lucky wheel screen with an interstitial ad. On Hide it stops the pending interstitial,
 * closes the banner and shows the home interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckTurntableCanvas : BaseUI
{
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(false);
    }

    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        UnityDoDesSingle<AdManager>.Get.CloseBanner();
        UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
    }
}
