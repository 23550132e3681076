/// <summary>
/// Gives access to an NSSupersonicManager through IWService.
/// </summary>
public class NSSupersonicService : IWService<NSSupersonicService, NSSupersonicManager>
{

}
