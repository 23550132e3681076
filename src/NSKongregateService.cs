/// <summary>
/// Binds NSKongregateManager to IWService for access via Instance.Manager.
/// </summary>
public class NSKongregateService : IWService<NSKongregateService, NSKongregateManager>
{
	
}
