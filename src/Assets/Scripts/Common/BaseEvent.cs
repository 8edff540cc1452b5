/// <summary>
/// Message for EventBus.post: eventType picks the listeners, and data reaches each listener
/// unchanged.
/// </summary>
public class BaseEvent
{
    public string eventType;
    public object data;

    public BaseEvent(string eventType, object data = null)
    {
        this.eventType = eventType;
        this.data = data;
    }
}
