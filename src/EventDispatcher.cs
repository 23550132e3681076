using System;
using System.Collections.Generic;

public class EventDispatcher
{
    private class Listener
    {
        public Delegate Handler;
        public ListnerPriority Priority;
        public Action<GameEvent> Invoke;
    }

    private static EventDispatcher instance;

    // Per event type, High listeners first, then Normal, then Low; equal priorities in the order added.
    private readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

    public static EventDispatcher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventDispatcher();
            }
            return instance;
        }
    }

    public void AddListener<T>(Action<T> handler, ListnerPriority priority = ListnerPriority.Normal) where T : GameEvent
    {
        List<Listener> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Listener>();
            listeners.Add(typeof(T), list);
        }
        int index = list.Count;
        while (index > 0 && list[index - 1].Priority < priority)
        {
            index--;
        }
        list.Insert(index, new Listener
        {
            Handler = handler,
            Priority = priority,
            Invoke = gameEvent => handler((T)gameEvent)
        });
    }

    public void RemoveListener<T>(Action<T> handler, ListnerPriority priority = ListnerPriority.Normal) where T : GameEvent
    {
        List<Listener> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            return;
        }
        int index = list.FindIndex(l => l.Priority == priority && l.Handler.Equals(handler));
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
    }

    // Every listener there when the raise begins gets the event, even one removed by an earlier
    // listener of the same raise (as a C# event's invocation list): a dead hero's revive handler
    // still refills the health that the HUD shows after the street has pooled that hero.
    public void Raise(GameEvent gameEvent)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(gameEvent.GetType(), out list))
        {
            return;
        }
        foreach (Listener listener in list.ToArray())
        {
            listener.Invoke(gameEvent);
        }
    }
}
