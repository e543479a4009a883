/*
 * One cash-out option with an id, an amount and a withdraw counter. The counter is stored in
 * PlayerPrefs under the id followed by "withdrawNum", so id 3 uses "3withdrawNum".
 * GetTargetNeedTicket passes that count to the NeedTicket delegate.
 */
using UnityEngine;

public class WithdrawWayConfig
{
    public int id;
    public int canWithdrawWayMoney;
    public bool isInfinite;

    public int withdrawNum { get => PlayerPrefs.GetInt(id + $"withdrawNum", 0); set => PlayerPrefs.SetInt(id + $"withdrawNum", value); }
    public int unlockNum = 1;
    public GetNeedTicket NeedTicket;
    /// <summary>
    /// 提现需要的蛋
    /// </summary>
    public int GetTargetNeedTicket() => NeedTicket(withdrawNum);

    /// <summary>
    /// A non-infinite option can be withdrawn only while its stored count is 0.
    /// </summary>
    public bool IsCanWithdraw() => isInfinite || withdrawNum < 1;
}
