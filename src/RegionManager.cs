/*
 * Answers region queries over the stored Region items and the player profile. A region counts as
 * unlocked when the profile's storage container for its Uid holds a positive amount, and active
 * orders are grouped by the level of the region they belong to.
 */
using UnityEngine;
using System.Collections.Generic;
public class RegionManager : DataStorageManager<Region>, IRegionManager
{
    public virtual bool IsRegionUnlocked(Region region)
    {
        if(region == null)
        {
            return false;
        }
        StorageItemContainer container = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(region.Uid);
        return container.Amount > 0;
    }

    /// <summary>
    /// Returns the last stored region whose NeedPlayerLevel equals level, because the loop does not
    /// stop at the first match; returns null if none matches.
    /// </summary>
    public virtual Region GetRegionReadyAtLevel(int level)
    {
        Region resultRegion = null;
        foreach (Region region in StorageItems)
        {
            if(region.NeedPlayerLevel == level)
            {
                resultRegion = region;
            }
        }

        return resultRegion;
    }

    /// <summary>
    /// Picks the locked region with the lowest NeedPlayerLevel; the strict comparison keeps the
    /// earliest one on ties. The result is null when every region is unlocked or none are stored.
    /// </summary>
    public virtual Region GetNearestRegion()
    {
        int minLevel = int.MaxValue;
        Region result = null;

        foreach (Region region in StorageItems)
        {
            if (region.NeedPlayerLevel < minLevel && !IsRegionUnlocked(region))
            {
                minLevel = region.NeedPlayerLevel;
                result = region;
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up each active order's region from its RegionUid and keeps the orders whose
    /// RegionLevel matches, in profile order.
    /// </summary>
    public virtual List<Order> GetOrdersForRegion(int regionLevel)
    {
        List<Order> ordersForRegion = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders;
        List<Order> result = new List<Order>();
        for (int i = 0; i < ordersForRegion.Count; i++)
        {
            Region currentRegion = GetStorageItem(ordersForRegion[i].RegionUid);
            if (currentRegion.RegionLevel == regionLevel)
            {
                result.Add(ordersForRegion[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Matches by level, not by identity, so two regions sharing a RegionLevel get the same orders.
    /// </summary>
    public virtual List<Order> GetOrdersForRegion(Region region)
    {
        return GetOrdersForRegion(region.RegionLevel);
    }
}
