/// <summary>
/// 角色: its picture under Resources/RoleImage and its weapon's under Resources/Weapon.
/// </summary>
public class Role
{
    public string newRolePath;
    public string weaponPath;

    /// <summary>
    /// 当前角色, this one
    /// </summary>
    public Role GetCurrRole => this;
}
