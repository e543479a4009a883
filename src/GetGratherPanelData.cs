/// <summary>
/// GetGratherPanel 的数据: the kind of the cell picked up
/// </summary>
public class GetGratherPanelData : BaseUIData
{
    public GridItemEnum GridItemEnum;
}
