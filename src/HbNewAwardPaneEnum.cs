/// <summary>
/// 新红包弹窗的种类 (indexes HbNewAwardPanel.main_sprites)
/// </summary>
public enum HbNewAwardPaneEnum
{
    Bubble,
    Surprise,
    Messy
}
