using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到页面: a SingInGrid per day of SingInManager's awards with the days signed marked
/// (ContinuousSignIn); signing once a calendar day pays that day's award and is sent to the server,
/// which keeps it in game_common.sign.
/// </summary>
public class SinginCanvas : BaseUI
{
    public override string UIDescribe => "签到页面";

    /// <summary>
    /// 每天的格子 (copied once per day)
    /// </summary>
    public SingInGrid grid;
    public Button sign_but;
    public Button back;

    List<SingInGrid> grids = new List<SingInGrid>();

    List<int> Awards => UnityDoDesSingle<SingInManager>.Get.SingInAward;

    /// <summary>
    /// 今天已签到
    /// </summary>
    public static bool IsSignToday => Tool.ConvertLongToDateTime(ContinuousSignIn.LateSignTimeLong).Date == DateTime.Today;

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < Awards.Count; i++)
        {
            SingInGrid item = Instantiate(grid, grid.transform.parent);
            item.name = "day" + (i + 1);
            item.gameObject.SetActive(true);
            grids.Add(item);
        }
        sign_but.onClick.AddListener(SignIn);
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<SinginCanvas>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        Refresh();
    }

    void Refresh()
    {
        // Days are shown in rounds of Awards.Count; a round starts again the day after its last day.
        int signed = ContinuousSignIn.SignDay - (ContinuousSignIn.SignDay - (IsSignToday ? 1 : 0)) / Awards.Count * Awards.Count;
        for (int i = 0; i < grids.Count; i++)
        {
            // grid itself stays unsigned: its look is the unsigned one.
            grids[i].SetData();
            grids[i].GetComponent<Image>().sprite = grid.GetComponent<Image>().sprite;
            grids[i].awardNum.gameObject.SetActive(true);
            grids[i].day.text = $"第{i + 1}天";
            grids[i].awardNum.text = Awards[i].ToString();
            if (i < signed)
            {
                grids[i].SetGet();
            }
        }
    }

    void SignIn()
    {
        if (IsSignToday)
        {
            Tooltip.ShowTooltip("今日已签到，明天再来吧！");
            return;
        }
        int award = Awards[ContinuousSignIn.SignDay % Awards.Count];
        ContinuousSignIn.SignDay++;
        ContinuousSignIn.LateSignTimeLong = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // An upload carrying "sign" signs the player in on the server (once a day).
        UnityDoDesSingle<HttpTool>.Get.UploadingGameData(new JsonData { ["sign"] = ContinuousSignIn.SignDay });
        Refresh();
        // The server books the red packet coins, as HbAwardPanel's claim does.
        UnityDoDesSingle<HttpTool>.Get.AddPacket(award);
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
        {
            hbMoney = award,
            getEnmu = GetEnmu.Direct,
        });
    }
}
