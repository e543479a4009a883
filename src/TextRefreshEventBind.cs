/*
 * Binds a UI Text to a text event type chosen in the inspector: Awake registers Refresh with
 * TypeEventSystem, and each raised TextBindEvent copies its text into the component.
 */
using UnityEngine;
using UnityEngine.UI;
public abstract class TextBindEvent:CanBindEvent
{
    public string text;
}
public class TextRefreshEventBind : MonoBehaviour
{
    [TypePopupDrawer(typeof(TextBindEvent), "绑定事件")]
    public string eventType;
    Text num_text;
    private void Awake()
    {
        num_text=GetComponent<Text>();
        // eventType must be a type name that System.Type.GetType can resolve; OnDestroy
        // unregisters it.
        TypeEventSystem.Register(System.Type.GetType(eventType), Refresh);
    }
    private void OnDestroy()
    {
        TypeEventSystem.UnRegister(System.Type.GetType(eventType), Refresh);
    }
    void Refresh(object bindEvent)
    {
        // Events that are not a TextBindEvent are ignored.
        TextBindEvent textBindEvent = bindEvent as TextBindEvent;
        if (textBindEvent != null)
        {
            num_text.text = textBindEvent.text;
        }
    }
}
