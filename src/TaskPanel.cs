// Declared for the build; the Tasks issue fills it.
public class TaskPanel : BaseUI
{
}
