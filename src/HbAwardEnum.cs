/// <summary>
/// 红包弹窗的种类 (indexes HbAwardPanel.AwardEnumSprites)
/// </summary>
public enum HbAwardEnum
{
    award,
    tianjiang,
    qipao
}
