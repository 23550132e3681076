/// <summary>
/// Binds NSGameAnalyticsManager to IWService for access via Instance.Manager.
/// </summary>
public class NSGameAnalyticsService : IWService<NSGameAnalyticsService, NSGameAnalyticsManager>
{
	
}
