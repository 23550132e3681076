/*
 * Reads the consumable item definitions held in StorageItems and reads or changes the player's
 * owned counts for them. Definitions are found by type or uid, while counts live in storage
 * containers in ProfileService.Current keyed by the item's Uid. Every count method therefore first
 * resolves the type to a definition and then goes through that definition's Uid.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ConsumableItemsManager: DataStorageManager<ConsumableStorageItem>, IConsumableItemsManager
{
    /// <summary>
    /// Counts definitions the shop manager reports as purchasable, leaving out the Coins type; e.g.
    /// three purchasable items where one is Coins gives 2.
    /// </summary>
    public int GetConsumableAmountForPurchase ()
    {
        int amount = 0;

        foreach (ConsumableStorageItem item in StorageItems) {
            if (IWService<ShopService, ShopManager>.Instance.Manager.IsCanPurchase(item) && item.ItemType != ConsumableItemType.Coins) {
                amount++;
            }
        }

        return amount;
    }

    /// <summary>
    /// Linear scan that returns the first definition with a matching type, or null when none
    /// matches.
    /// </summary>
    public ConsumableStorageItem GetItemByType (ConsumableItemType itemType)
    {
        foreach (ConsumableStorageItem item in StorageItems) {
            if (item.ItemType == itemType) {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Copies StorageItems into a new list, so adding to or removing from the result leaves the
    /// stored collection alone; the items themselves are the same instances.
    /// </summary>
    public List<ConsumableStorageItem> GetAllConsumableStorageItems ()
    {
        List<ConsumableStorageItem> items = new List<ConsumableStorageItem> ();

        foreach (ConsumableStorageItem item in StorageItems) {

            items.Add (item);
        }

        return items;
    }

    /// <summary>
    /// The filter excludes rather than selects: definitions whose Uid is in filterUids are dropped,
    /// e.g. filter ["a"] over a, b, c gives b, c.
    /// </summary>
    public List<ConsumableStorageItem> GetConsumableItemsWithFilter (string[] filterUids)
    {
        List<string> uids = new List<string> (filterUids);

        List<ConsumableStorageItem> items = new List<ConsumableStorageItem> ();

        foreach (ConsumableStorageItem item in StorageItems) {
            if (!uids.Contains (item.Uid)) {
                items.Add (item);
            }
        }

        return items;

    }

    public ConsumableStorageItem GetItemByUid (string itemUid)
    {
        return GetStorageItem (itemUid);
    }

    /// <summary>
    /// Deducts only when the container holds at least amount, by passing -amount to AddStorageItem;
    /// otherwise nothing changes and the result is false.
    /// </summary>
    public virtual bool ConsumeItems (ConsumableItemType itemType, int amount)
    {
        ConsumableStorageItem item = GetItemByType (itemType);

        StorageItemContainer storageContainer = ProfileService.Current.GetStorageItemContainer (item.Uid);

        if (storageContainer.Amount >= amount) {

            ProfileService.Current.AddStorageItem (item.Uid, -amount);

            return true;

        }

        return false;

    }

    public virtual int GetCurrentItemAmount (ConsumableItemType itemType)
    {
        ConsumableStorageItem item = GetItemByType (itemType);

        StorageItemContainer storageContainer = ProfileService.Current.GetStorageItemContainer (item.Uid);

        return storageContainer.Amount;
    }

    /// <summary>
    /// Returns the total reported by the container that AddStorageItem hands back, read after the
    /// addition.
    /// </summary>
    public virtual int AddItems (ConsumableItemType itemType, int amount)
    {
        ConsumableStorageItem item = GetItemByType (itemType);

        StorageItemContainer storageContainer = ProfileService.Current.AddStorageItem (item.Uid, amount);

        return storageContainer.Amount;
    }
}
