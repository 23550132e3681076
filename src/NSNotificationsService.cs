/// <summary>
/// Gives access to an NSNotficationsManager through IWService.
/// </summary>
public class NSNotificationsService : IWService<NSNotificationsService, NSNotficationsManager>
{

}
