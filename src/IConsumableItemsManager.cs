/*
 * Counts, adds and consumes consumable items by type, and finds their storage items by type or
 * uid. ConsumeItems reports a bool and AddItems returns an int.
 */
using System.Collections.Generic;

public interface IConsumableItemsManager
{
    int GetConsumableAmountForPurchase();

    ConsumableStorageItem GetItemByType(ConsumableItemType itemType);

    List<ConsumableStorageItem> GetAllConsumableStorageItems();

    ConsumableStorageItem GetItemByUid(string itemUid);

    bool ConsumeItems(ConsumableItemType itemType, int amount);

    int GetCurrentItemAmount(ConsumableItemType itemType);

    int AddItems(ConsumableItemType itemType, int amount);
}
