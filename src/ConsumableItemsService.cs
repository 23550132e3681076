/// <summary>
/// Service binding that exposes the consumable items manager through the IWService Instance.Manager
/// accessor.
/// </summary>
public class ConsumableItemsService : IWService<ConsumableItemsService, IConsumableItemsManager>
{



}
