/*
 * Forwards each logged event's key and data unchanged to the analytics object of the Kongregate
 * API instance.
 */
using System.Collections.Generic;

public class KongRREventAdapter : IAnalyticsEventAdapter
{
    public void OnLogEvent(string eventKey, Dictionary<string, object> eventData)
    {
        KongregateAPI kongAPI = KongregateAPI.GetAPI();
        kongAPI.Analytics.AddEvent(eventKey, eventData);
    }
}
