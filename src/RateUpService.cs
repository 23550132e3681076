/// <summary>
/// Gives access to a RateUpManager through IWService.
/// </summary>
public class RateUpService : IWService<RateUpService, RateUpManager>
{
}
