/*
 * Looks up rivals and their regions by matching the rival's SpawnAtRegion with a region's
 * RegionLevel. It tracks which rivals have been kicked away through the region levels saved in the
 * current profile. KickAwayRival checks the player's items against the rival's request, records
 * the kick, logs analytics events and consumes the items.
 */
using System.Linq;
using System;

public class RivalsManager : DataStorageManager<Rival>
{
	public RivalsManager ()
	{
	}

	public virtual Rival GetRivalForRegion(Region region)
	{
		// Returns the first rival in storage order whose SpawnAtRegion equals the region level, or
		// null if none matches.
		return StorageItems.FirstOrDefault (x => x.SpawnAtRegion == region.RegionLevel);
	}

	public virtual Region GetRegionForRival(Rival rival)
	{
		return IWService<RegionService, RegionManager>.Instance.Manager.StorageItems.FirstOrDefault (x => x.RegionLevel == rival.SpawnAtRegion);
	}

	public virtual bool IsRivalKicked(Rival rival)
	{
		return ProfileService.Current.RivalsProgress.KickedAwayRegions.Contains (rival.SpawnAtRegion);
	}

	public virtual Rival GetNextRival()
	{
		Rival nextRival = null;
		foreach (var rival in StorageItems) {
			// The nextRival null check keeps the first rival, in storage order, whose region is
			// not yet kicked; null means every rival is kicked.
			if (!ProfileService.Current.RivalsProgress.KickedAwayRegions.Contains (rival.SpawnAtRegion) && nextRival == null) {
				nextRival = rival;
			}
		}
		return nextRival;
	}

	public virtual bool KickAwayRival(Rival rival)
	{
		int playerItemAmount = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetCurrentItemAmount (rival.ItemRequest.ItemType);
		// For a request of 3 items, a player holding 2 gets false and nothing is recorded; a
		// player holding 3 or more passes.
		if (rival.ItemRequest.Amount <= playerItemAmount) {
			// The kick is recorded by region level, so every rival sharing that SpawnAtRegion
			// counts as kicked.
			ProfileService.Current.RivalsProgress.KickedAwayRegions.Add (rival.SpawnAtRegion);
			Region rivalRegion = IWService<RivalsService, RivalsManager>.Instance.Manager.GetRegionForRival (rival);
			IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent (string.Format ("Area:{0}:Clown:Defeated", rivalRegion.RegionLevel));
			IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent (string.Format ("Game:ExperienceMultiplier:{0}x", IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier()));
			// The region is recorded before consuming, so the return value reflects only the
			// consume step.
			return IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.ConsumeItems (rival.ItemRequest.ItemType, rival.ItemRequest.Amount);
		}
		return false;
	}

}
