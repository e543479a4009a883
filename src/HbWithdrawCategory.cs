/*
 * Runs one cash-out option group: a row of sibling toggles picks a WithdrawWayConfig, a text shows
 * the current balance, and a button runs the withdraw checks. The constructor wires each toggle's
 * refreshAction to Refresh and the button to Withdraw. Init must run before a click so that
 * wayConfig and the labels are set. Withdraw checks the feature switch, the selection and the
 * balance, then calls either the injected PayAction or DefPay. DefPay posts through HttpTool, and
 * the reply comes back in PayCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HbWithdrawCategory
{
    public Func<float> GetMoey;
    public Text numText;
    public List<WithdrawWayConfig> withdrawWayConfigs;
    public SelectAwardToggle[] Toggles;
    /// <summary>
    /// The balance is read through the supplied delegate on every access and is never cached.
    /// </summary>
    private float Money => GetMoey.Invoke();
    WithdrawWayConfig wayConfig;
    private Func<HttpControl> wayPost;

    Action PayAction;
    public HbWithdrawCategory(Text numText, List<WithdrawWayConfig> withdrawWayConfigs, Transform SelectAwardToggleParent, Button WithdrawButton, Func<float> GetMoey, Func<HttpControl> wayPost, Action PayAction = null)
    {
        this.numText = numText;
        this.withdrawWayConfigs = withdrawWayConfigs;
        // Refresh is given the toggle's sibling index, and Init labels the toggles by array
        // position, so the children must be laid out in the same order as the config list.
        this.Toggles = SelectAwardToggleParent.GetComponentsInChildren<SelectAwardToggle>();
        Toggles.ToList().ForEach(x=>{x.refreshAction=Refresh;});
        WithdrawButton.onClick.AddListener(Withdraw);
        this.GetMoey = GetMoey;
        this.wayPost = wayPost;
        this.PayAction = PayAction;
    }
    public void Init()
    {
        Toggles[0].SetToggle(true);
        wayConfig = withdrawWayConfigs[0];
        RefreshText();
        for (int i = 0; i < Toggles.Length; i++)
        {
            // The loop runs over Toggles.Length and indexes the configs by i. A
            // canWithdrawWayMoney of 30 gives the label "0.3元".
            Toggles[i].RefUI((withdrawWayConfigs[i].canWithdrawWayMoney * 0.01).ToString() + "元");
        }
    }
    
    public void Refresh(int index)
    {
        wayConfig = withdrawWayConfigs[index];
    }

    private void RefreshText()
    {
        // Example: Money 12345 gives 1.2345, then 123.45, floored to 123, then divided by 100 to
        // 1.23. The final *1000/1000 leaves 1.23, so the text reads "12345<size=30>=1.23元</size>".
        float HB = Mathf.Floor((float)(Money * 0.0001) * 100) / 100 * 1000 / 1000;
        numText.text = $"{Money}<size=30>={float.Parse(HB.ToString())}元</size>";
    }

    private bool IsCanWithdraw()
    {
        // The balance must be at least 100 times the option value. For example, an option of 30
        // needs a Money of 3000 or more.
        return Money * 0.01 >= wayConfig.canWithdrawWayMoney;
    }
    void Withdraw()
    {
        if (!X1Config.IsWithdraw)
        {
            Tooltip.ShowTooltip("功能暂未开启");
            return;
        }
        if (wayConfig == null)
        {
            Tooltip.ShowTooltip("请选中提现金额");
            return;
        }
        Debug.Log("点击提现了" + wayConfig.canWithdrawWayMoney);
        if (!IsCanWithdraw())
        {
            Tooltip.ShowTooltip("余额不足");
            return;
        }
        // With no post factory, the click ends silently after every other check has passed.
        if (wayPost == null) return;
        if (PayAction == null)
        {
            DefPay();
        }
        else
        {
            PayAction.Invoke();
        }
    }
    void DefPay()
    {
        // The server reply is handled later in PayCode, which reads wayConfig at that time.
        UnityDoDesSingle<HttpTool>.Get.WXPay(wayConfig.id, wayPost?.Invoke(), PayCode);
    }
    void PayCode(LitJson.JsonData data)
    {
        // "200000" counts as success: the balance text is re-read and the Android method
        // SNCCWithdraw gets the token and the amount divided by 100. For "200019", msg is parsed
        // as an int and doubled, so "3" asks for 6 more videos.
        switch (data["code"].ToString())
        {
            case "200000":
                RefreshText();
                Tool.GetActivity().Call("SNCCWithdraw", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, wayConfig.canWithdrawWayMoney * 0.01f, "");
                Tooltip.ShowTooltip("提现成功");
                break;
            case "200019":
                Tooltip.ShowTooltip($"提现失败，还需要观看{int.Parse(data["msg"].ToString()) * 2}次激励视频");
                break;
            default:
                Tooltip.ShowTooltip("提现失败");
                break;
        }
    }
}
