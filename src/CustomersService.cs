/// <summary>
/// Service binding that exposes CustomersManager through the IWService accessor.
/// </summary>
public class CustomersService : IWService<CustomersService, CustomersManager>
{



}
