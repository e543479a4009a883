/// <summary>
/// 能量格子的种类 (GatherCore relies on these values)
/// </summary>
public enum GridItemEnum
{
    Null = 0,
    Rolden = 1,
    Green = 2,
    Redpacket = 3
}
