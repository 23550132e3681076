/*
 * Logs analytics events by key and data, and exposes the common-data source.
 */
using System.Collections.Generic;

public interface IAnalyticsManager
{
    IAnalyticsCommonData AnalyticsCommonData { get; }

    void LogEvent(string eventKey, Dictionary<string, object> eventData);
}
