/// <summary>
/// 引导遮罩的形状: a rect or a circle around the item, or All for the whole screen
/// </summary>
public enum GuidanceItemEnum
{
    Rect,
    Circle,
    All
}
