/// <summary>
/// Service wrapper that exposes the missions manager through the IMissionsManager interface.
/// </summary>
public class MissionsService : IWService<MissionsService, IMissionsManager>
{

}
