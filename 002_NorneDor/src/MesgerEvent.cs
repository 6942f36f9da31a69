using System;
using System.Collections.Generic;

/// <summary>
/// Static message bus between UI parts that do not know each other. A handler is added under an
/// EventEnum with the argument types it takes; SendMessageEvt calls the handlers of that event
/// added with the same argument types, in the order they were added.
/// </summary>
public static class MesgerEvent
{
    public enum EventEnum
    {
        ChangeSunkHp,
        Disablebuff,
        SendRealShipID,
        ClickSlectItem,
        ClickSlectItemLocal,
        ClickSlectItemFlash,
        InstallCoating,
        OverCoatingMainPanel,
        ClickSelectPanelLeft,
        ClickSelectPanelRight,
    }

    private static Dictionary<EventEnum, List<Delegate>> _eventDic = new Dictionary<EventEnum, List<Delegate>>();

    public static void AddEvent(EventEnum type, Action handler) { _add(type, handler); }
    public static void AddEvent<T>(EventEnum type, Action<T> handler) { _add(type, handler); }
    public static void AddEvent<T1, T2>(EventEnum type, Action<T1, T2> handler) { _add(type, handler); }

    public static void RemoveEvent(EventEnum type, Action handler) { _remove(type, handler); }
    public static void RemoveEvent<T>(EventEnum type, Action<T> handler) { _remove(type, handler); }
    public static void RemoveEvent<T1, T2>(EventEnum type, Action<T1, T2> handler) { _remove(type, handler); }

    public static void SendMessageEvt(EventEnum type)
    {
        foreach (Action handler in _handlers<Action>(type))
        {
            handler();
        }
    }

    public static void SendMessageEvt<T>(EventEnum type, T arg)
    {
        foreach (Action<T> handler in _handlers<Action<T>>(type))
        {
            handler(arg);
        }
    }

    public static void SendMessageEvt<T1, T2>(EventEnum type, T1 arg1, T2 arg2)
    {
        foreach (Action<T1, T2> handler in _handlers<Action<T1, T2>>(type))
        {
            handler(arg1, arg2);
        }
    }

    private static void _add(EventEnum type, Delegate handler)
    {
        List<Delegate> list;
        if (!_eventDic.TryGetValue(type, out list))
        {
            list = new List<Delegate>();
            _eventDic.Add(type, list);
        }
        list.Add(handler);
    }

    private static void _remove(EventEnum type, Delegate handler)
    {
        List<Delegate> list;
        if (_eventDic.TryGetValue(type, out list))
        {
            int index = list.LastIndexOf(handler);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// The handlers of type D under this event, taken before any is called, so a handler may add or
    /// remove handlers.
    /// </summary>
    private static List<D> _handlers<D>(EventEnum type) where D : Delegate
    {
        List<D> handlers = new List<D>();
        List<Delegate> list;
        if (_eventDic.TryGetValue(type, out list))
        {
            foreach (Delegate d in list)
            {
                D handler = d as D;
                if (handler != null)
                {
                    handlers.Add(handler);
                }
            }
        }
        return handlers;
    }
}
