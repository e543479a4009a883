/// <summary>
/// Holds a single flag for this panel; it is false unless set.
/// </summary>
public class AddictionPreventionPanelData : BaseUIData
{
    public bool isShibai;
}
