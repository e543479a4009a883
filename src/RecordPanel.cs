// Declared for the build; the Withdraw issue fills it.
public class RecordPanel : BaseUI
{
}
