/// <summary>
/// Binds NSFacebookManager to IWService for access via Instance.Manager.
/// </summary>
public class NSFacebookService : IWService<NSFacebookService, NSFacebookManager>
{
	
}
