/// <summary>
/// 界面层级: Middle stays under the pop-ups, Top is brought to the front on every open.
/// </summary>
public enum UILevel
{
    Middle,
    Top
}
