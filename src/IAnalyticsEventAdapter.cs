/*
 * Receives a logged analytics event as its key and a data dictionary.
 */
using System.Collections.Generic;

public interface IAnalyticsEventAdapter
{
    void OnLogEvent(string eventKey, Dictionary<string, object> eventData);
}
