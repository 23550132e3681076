/// <summary>
/// Exposes a RegionManager through IWService as RegionService's Instance.Manager.
/// </summary>
public class RegionService : IWService<RegionService, RegionManager>
{
}
