/*
 * Shows whether the ad permission is set, along with a line giving GameManager.HBCheatsAward.
 * Without CheatsPanelData, the status text and set-button listener from the last open remain. With
 * it, the set button just closes the panel when IHave is true. Otherwise it flags IsOpenSing and
 * IsGoSetting, saves the game data and opens the install menu before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsPanel : BaseUI
{
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public Text tishi;
    public Text tishi1;

    public Button shezhi;
    public Button back;

    public override void Init()
    {
        base.Init();

        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
        });


    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);

        tishi1.text = $"1.设置广告权限后立即获得：      {GameManager.HBCheatsAward}";

        if (data != null)
        {
            CheatsPanelData mdata = data as CheatsPanelData;


            if (mdata.IHave)
            {
                tishi.text = "已设置广告权限！";
            }
            else
            {
                tishi.text = $"未设置广告权限！";
            }

            // The closure captures this open's mdata, so old handlers are cleared to avoid running
            // twice.
            shezhi.onClick.RemoveAllListeners();
            shezhi.onClick.AddListener(() =>
            {
                if (!mdata.IHave)
                {
                    GameManager.IsOpenSing = true;
                    // The flag is saved before OpenInstallMenu is called, so the stored data
                    // already holds it when the menu opens.
                    UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting = true;
                    JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                    GameManager.Ins.OpenInstallMenu();
                }

                UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
            });

            if (mdata.isopenins)
            {
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(false, false, false);
            }
        }
    }
}



public class CheatsPanelData : BaseUIData
{
    /// <summary>
    /// When true, the set button only closes the panel.
    /// </summary>
    public bool IHave;
    /// <summary>
    /// Defaults to true, so callers must set it false to skip the interstitial.
    /// </summary>
    public bool isopenins = true;
}
