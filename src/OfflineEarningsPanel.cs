/*
 * Offers the offline gold stored in OffLineEarningsData, either at face value or tripled after a
 * reward ad, then hides the panel. Listeners are added in Open and removed in Hide, so the two
 * calls must stay paired or a single click would credit gold more than once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OffLineEarningsData:BaseUIData
{
    public int gold;
}
public class OffLineEarningsPanel : BaseUI
{
    public Button threeGet;
    public Button get;
    public Text goldText;
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        var uidata=data as OffLineEarningsData;
        goldText.text = uidata.gold.ToString();
        threeGet.onClick.AddListener(() =>
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.OfflineGoldVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
            {
                // With gold 100 this credits 300; the hbNum and fakeAward values from the reward
                // ad are ignored.
                UnityDoDesSingle<GameDataManager>.Get.AddGlod(uidata.gold * 3);
                UnityDoDesSingle<UIManager>.Get.HideUI<OffLineEarningsPanel>();
            });
        });
        get.onClick.AddListener(() =>
        {
            UnityDoDesSingle<GameDataManager>.Get.AddGlod(uidata.gold);
            UnityDoDesSingle<UIManager>.Get.HideUI<OffLineEarningsPanel>();
        });

    }

    public override void Hide()
    {
        base.Hide();
        threeGet.onClick.RemoveAllListeners();
        get.onClick.RemoveAllListeners();
    }
}
