/*
 * Serves the loaded bonus items: finds them by type or by excluding uids, works out upgrade
 * levels, durations and the next shop upgrade, and draws a random bonus weighted by each config's
 * Weight. Upgrade lookups join the shop manager's items for a bonus with the amount the profile
 * stores under that bonus uid. The total weight is summed once on the first draw and kept in
 * normalizedWeights, so later changes to StorageItems do not alter it.
 */
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using UnityEngine;

public class BonusManager : DataStorageManager<BonusStorageItem>, IBonusStorageManager
{
    /// <summary>
    /// Sum of all bonus weights; -1 marks it as not yet computed.
    /// </summary>
    private float normalizedWeights = -1f;

    public int GetBonusAmountForPurchase()
    {
        var amount = 0;
        foreach (var bonusStorageItem in StorageItems)
        {
            var shopItem = GetNextUpgradeForBonus(bonusStorageItem);
            // Counts bonuses whose next upgrade the shop reports as purchasable, leaving out the
            // Taxi bonus.
            if (IWService<ShopService, ShopManager>.Instance.Manager.IsCanPurchase(shopItem) && bonusStorageItem.BonusConfig.BonusType != BonusType.Taxi)
            {
                amount++;
            }
        }

        return amount;
    }

    public BonusStorageItem GetBonusItemByType(BonusType bonusType)
    {
        foreach (var bonusStorageItem in StorageItems)
        {
            if (bonusStorageItem.BonusConfig.BonusType == bonusType)
            {
                return bonusStorageItem;
            }
        }

        return null;
    }

    public List<BonusStorageItem> GetAllBonusStorageItems()
    {
        var allBonuses = new List<BonusStorageItem>();
        foreach (var bonus in StorageItems)
        {
            allBonuses.Add(bonus);
        }

        return allBonuses;
    }

    public List<BonusStorageItem> GetBonusStorageItemsWithFilter(List<string> filter)
    {
        List<BonusStorageItem> unfilteredBonuses = new List<BonusStorageItem>();

        foreach (BonusStorageItem item in StorageItems)
        {
            // Keeps items whose uid is not in filter, so filter lists uids to exclude.
            if (!filter.Contains(item.Uid))
            {
                unfilteredBonuses.Add(item);
            }
        }

        return unfilteredBonuses;
    }

    public IShopItem GetNextUpgradeForBonus(BonusStorageItem bonusStorageItem)
    {
        var itemsWithThisBonus = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemsByPurchaseableItem(bonusStorageItem);
        var currentAmount = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(bonusStorageItem.Uid);
        // The stored amount is the number of upgrades already bought and doubles as the index of
        // the next one; e.g. amount 2 with 4 items returns the third in Uid order, and amount 4
        // returns null.
        if (itemsWithThisBonus.Count > (int)currentAmount.Amount)
        {
            var sortedItems = itemsWithThisBonus.OrderBy(x => x.Uid).ToList();
            var item = sortedItems[(int)currentAmount.Amount];
            return item;
        }
        return null;
    }

    public int GetBonusUpgradeLevel(BonusType bonusType)
    {
        var bonusStorageItem = GetBonusItemByType(bonusType);
        var bonusStorageItemContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(bonusStorageItem.Uid);
        // The clamp only lifts a negative stored amount to 0.
        return Mathf.Clamp((int)bonusStorageItemContainer.Amount, 0, int.MaxValue);
    }

    public int GetBonusDuration(BonusType bonusType)
    {
        var bonusStorageItem = GetBonusItemByType(bonusType);
        var bonusStorageItemContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(bonusStorageItem.Uid);
        // One extra unit per upgrade level; e.g. default duration 10 at level 3 gives 13.
        return Mathf.Clamp((int)bonusStorageItemContainer.Amount, 0, int.MaxValue) + bonusStorageItem.BonusConfig.DefaultDuration;
    }

    public int GetBonusMaxDuration(BonusType bonusType)
    {
        var bonusStorageItem = GetBonusItemByType(bonusType);
        // Fixed cap of five above the default duration.
        return bonusStorageItem.BonusConfig.DefaultDuration + 5;
    }

    public Bonus GetNextBonus()
    {
        // Each bonus owns a slice of 0 to 1 sized Weight divided by total weight, walked in
        // StorageItems order until the slice containing target is found.
        var target = Random.Range(0f, 1f);

        var lastModifier = 0f;

        if (normalizedWeights < 0)
        {
            CalculateNormalizedWeights();
        }

        foreach (var bonus in StorageItems)
        {
            // E.g. weights 1 and 3 give slices of 0.25 and 0.75; target 0.6 misses 0 to 0.25 and
            // lands in 0.25 to 1.
            var modifier = bonus.BonusConfig.Weight / normalizedWeights;
            if (lastModifier <= target && lastModifier + modifier >= target)
            {
                return bonus.BonusConfig;
            }
            else
            {
                lastModifier += modifier;
            }
        }

        // Reached when no slice contains target, e.g. with no items; a fresh default Bonus is
        // returned.
        return new Bonus();
    }

    private void CalculateNormalizedWeights()
    {
        var totalWeight = 0f;
        foreach (var bonus in StorageItems)
        {
             totalWeight += bonus.BonusConfig.Weight;
        }
        this.normalizedWeights = totalWeight;
    }
}
