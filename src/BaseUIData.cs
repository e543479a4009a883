/// <summary>
/// 打开界面时传入的数据，各界面继承它
/// </summary>
public class BaseUIData
{
}
