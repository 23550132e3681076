/// <summary>
/// Empty service type pairing MapService with MapController through IWService.
/// </summary>
public class MapService : IWService<MapService, MapController>
{
    
}
