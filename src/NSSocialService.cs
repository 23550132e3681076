/// <summary>
/// Derives from IWService with itself and NSSocialManager as arguments, adding nothing.
/// </summary>
public class NSSocialService : IWService<NSSocialService, NSSocialManager>
{
}
