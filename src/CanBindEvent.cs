/// <summary>
/// Base of the events a view can bind to in the inspector (TypePopupDrawer).
/// </summary>
public abstract class CanBindEvent
{
}
