/// <summary>
/// 第withdrawNum次提现需要的蛋
/// </summary>
public delegate int GetNeedTicket(int withdrawNum);
