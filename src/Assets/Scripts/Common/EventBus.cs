/*
 * Event bus keyed by event-type strings, with one instance created on first use. Listeners are
 * kept per type in the order they were added, and post calls them synchronously in that order. A
 * callback added twice runs twice per post, and posting a type with no listeners does nothing.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class EventBus
{
    private static EventBus instance;
    private Dictionary<string, List<UnityAction<object>>> listenerMap = new Dictionary<string, List<UnityAction<object>>>();

    public static EventBus Instance()
    {
        if (instance == null)
        {
            instance = new EventBus();
        }
        return instance;
    }

    public void addListener(string eventType, UnityAction<UnityEngine.Object> callback)
    {
        // The wrapper casts with as, so a payload that is not a UnityEngine.Object reaches this
        // callback as null.
        addListener(eventType, (object data) => callback(data as UnityEngine.Object));
    }

    public void addListener(string eventType, UnityAction<object> callback)
    {
        if (!listenerMap.ContainsKey(eventType))
        {
            listenerMap[eventType] = new List<UnityAction<object>>();
        }
        listenerMap[eventType].Add(callback);
    }

    public void post(BaseEvent ev)
    {
        if (listenerMap.ContainsKey(ev.eventType))
        {
            List<UnityAction<object>> ary = listenerMap[ev.eventType];
            // Count is read on every pass, so a listener added for the same type during a post is
            // also called in that post.
            for (int i = 0; i < ary.Count; i++)
            {
                ary[i](ev.data);
            }
        }
    }
}
