/*
 * An empty subclass that serves only as the type key for reaching the shared analytics manager.
 */
using UnityEngine;

public class AnalyticsService : IWService<AnalyticsService, IAnalyticsManager>
{

}
