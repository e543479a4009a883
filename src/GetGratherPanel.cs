// Declared for the build; the Energy grid issue fills it.
public class GetGratherPanel : BaseUI
{
}
