/// <summary>
/// 菜单升级页面
/// </summary>
public class UpgradeMenu
{
}
