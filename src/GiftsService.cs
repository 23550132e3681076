/// <summary>
/// Service binding that exposes GiftsManager through the IWService accessor.
/// </summary>
public class GiftsService  : IWService<GiftsService, GiftsManager>
{


    
}
