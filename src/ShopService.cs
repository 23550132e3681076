/// <summary>
/// Service entry that binds ShopService to a ShopManager through IWService.
/// </summary>
public class ShopService : IWService<ShopService, ShopManager> {}
