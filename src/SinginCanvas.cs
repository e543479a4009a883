// Declared for the build; the Daily features issue fills it.
public class SinginCanvas : BaseUI
{
}
