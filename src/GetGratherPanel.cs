using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集能量的奖励: shows the cell's kind and the amount GatherPrice gives for it, paid as red packet
/// coins when claimed in AwardPanel.
/// </summary>
public class GetGratherPanel : BaseUI
{
    public override string UIDescribe => "收集能量的奖励";

    public Text kind_text;
    public Text num_text;
    public Button get_button;

    int hbNum;

    public override void Init()
    {
        base.Init();
        // The claim goes through AwardPanel, whose confirm pays and moves the guide on.
        get_button.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<GetGratherPanel>();
            UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
            {
                hbMoney = hbNum,
                getEnmu = GetEnmu.Confirm,
                GetAction = (hb, gold) =>
                {
                    UnityDoDesSingle<HttpTool>.Get.AddPacket(hb);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(hb, false);
                }
            });
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        bool rolden = (data as GetGratherPanelData).GridItemEnum == GridItemEnum.Rolden;
        hbNum = (int)(rolden ? GatherPrice.GetRoldenPrice() : GatherPrice.GetGreenPrice());
        kind_text.text = rolden ? "金色能量" : "绿色能量";
        num_text.text = hbNum.ToString();
    }
}
