/// <summary>
/// Service wrapper that exposes the rivals manager.
/// </summary>
public class RivalsService : IWService<RivalsService, RivalsManager>
{
}
