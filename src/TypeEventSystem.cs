/*
 * Holds one multicast delegate per event type, built up by Register and UnRegister and called by
 * SendEvent<T>.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 类型事件: handlers registered per event type get a new event object on every SendEvent.
/// </summary>
public static class TypeEventSystem
{
    static Dictionary<Type, Action<object>> events = new Dictionary<Type, Action<object>>();

    public static void Register(Type type, Action<object> action)
    {
        // For a new type, actions stays null, and null + action is just action.
        events.TryGetValue(type, out Action<object> actions);
        events[type] = actions + action;
    }

    public static void UnRegister(Type type, Action<object> action)
    {
        if (events.TryGetValue(type, out Action<object> actions))
        {
            // Removing the last handler leaves null stored for that type, which SendEvent's ?.
            // skips.
            events[type] = actions - action;
        }
    }

    public static void SendEvent<T>() where T : new()
    {
        if (events.TryGetValue(typeof(T), out Action<object> actions))
        {
            actions?.Invoke(new T());
        }
    }
}
