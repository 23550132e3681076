/// <summary>
/// Empty service type through which code reaches OrderManager as IWService&lt;OrderService,
/// OrderManager&gt;.Instance.Manager.
/// </summary>
public class OrderService : IWService<OrderService, OrderManager>
{
    
}
