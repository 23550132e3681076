/*
 * Sends each logged event to every event adapter in a list supplied at initialization, and holds a
 * common-data provider that callers may read or replace. Init must run before LogEvent, because
 * the adapter list is null until then.
 */
using System.Collections.Generic;

public class AnalyticsManager : IAnalyticsManager
{
    private List<IAnalyticsEventAdapter> eventAdapters;
    private IAnalyticsCommonData analyticsCommonData;

    public IAnalyticsCommonData AnalyticsCommonData
    {
        get
        {
            return analyticsCommonData;
        }
        set
        {
            analyticsCommonData = value;
        }
    }

    public virtual void Init(IAnalyticsCommonData analyticsCommonData, List<IAnalyticsEventAdapter> eventAdapters)
    {
        this.analyticsCommonData = analyticsCommonData;
        this.eventAdapters = eventAdapters;
    }

    public virtual void LogEvent(string eventKey, Dictionary<string, object> eventData)
    {
        // Adapters are called in list order, and each receives the same key and the same
        // dictionary instance.
        foreach (IAnalyticsEventAdapter eventAdapter in eventAdapters)
        {
            eventAdapter.OnLogEvent(eventKey, eventData);
        }
    }
}
