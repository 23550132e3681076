/// <summary>
/// Gives access to an IconManager through IWService&lt;IconService, IconManager&gt;.
/// </summary>
public class IconService : IWService<IconService, IconManager>
{
}
