/*
 * Supplies a string-keyed dictionary of common data for analytics.
 */
using System.Collections.Generic;

public interface IAnalyticsCommonData
{
    Dictionary<string, object> GetCommonData();
}
