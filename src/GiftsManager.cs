/*
 * Looks up gift definitions and tracks each gift's state in the player profile. A gift's uid sits
 * in GiftsQueue while it is ready and moves to ClaimedGifts when it is claimed. Gifts are tied to
 * rivals through Rival.GiftUid, and claiming logs an analytics event carrying the level of that
 * rival's region.
 */
using System;

using System.Collections.Generic;

public class GiftsManager: DataStorageManager<Gift>
{

	/// <summary>
	/// The scan does not stop at a match, so with repeated uids the last match wins; the result is
	/// null when nothing matches.
	/// </summary>
	public virtual Gift GetGiftForRival (Rival rival)
	{

		Gift gift = null;

		foreach (Gift tempGift in StorageItems) {

			if (tempGift.Uid == rival.GiftUid) {
				gift = tempGift;
			}

		}

		return gift;
	}
	
	public virtual Rival GetRivalForGift (Gift gift)
	{
		
		Rival rival = null;
		
		foreach (Rival tempRival in IWService<RivalsService, RivalsManager>.Instance.Manager.StorageItems) {
			
			if (tempRival.GiftUid == gift.Uid) {
				rival = tempRival;
			}
			
		}
		
		return rival;
	}

	public virtual Gift GetGiftByUid (string uid)
	{
		return GetStorageItem (uid);
	}

	/// <summary>
	/// The uid leaves the ready queue before it joins the claimed list; the event name carries the
	/// region level, e.g. level 3 gives "Area:3:MapItem:Unlocked".
	/// </summary>
	public virtual void ClaimGift (Gift gift)
	{

		ProfileService.Current.GiftsProgress.GiftsQueue.Remove (gift.Uid);
		ProfileService.Current.GiftsProgress.ClaimedGifts.Add (gift.Uid);

		Rival rival = IWService<GiftsService,GiftsManager>.Instance.Manager.GetRivalForGift (gift);
		Region region = IWService<RivalsService,RivalsManager>.Instance.Manager.GetRegionForRival (rival);

		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent (String.Format ("Area:{0}:MapItem:Unlocked", region.RegionLevel));

	}

	/// <summary>
	/// Like the rival lookup, the last gift with this ResourceUid wins, and the result is null when
	/// none has it.
	/// </summary>
	public virtual Gift GetGiftByResource (string resourceUid)
	{

		Gift gift = null;

		foreach (Gift tempGift in StorageItems) {
			if (tempGift.ResourceUid == resourceUid) {
				gift = tempGift;
			}

		}

		return gift;
	}

	public virtual bool IsClaimed (Gift gift)
	{

		bool isClaimed = ProfileService.Current.GiftsProgress.ClaimedGifts.Contains (gift.Uid);

		return isClaimed;
	}

	public virtual bool IsReady (Gift gift)
	{

		bool isReady = ProfileService.Current.GiftsProgress.GiftsQueue.Contains (gift.Uid);

		return isReady;
	}

	public virtual void AddGiftToQueue (Gift gift)
	{
		// Guarded so the queue holds each uid at most once.
		if (!ProfileService.Current.GiftsProgress.GiftsQueue.Contains (gift.Uid)) {
			ProfileService.Current.GiftsProgress.GiftsQueue.Add (gift.Uid);
		}
	}

	public virtual List<Gift> GetClaimedGifts ()
	{

		List<Gift> gifts = new List<Gift> ();

		// Uids with no matching definition are skipped, and the Contains check leaves out a gift
		// that was already added.
		foreach (string giftUid in ProfileService.Current.GiftsProgress.ClaimedGifts) {

			Gift gift = GetGiftByUid (giftUid);

			if(gift != null && !gifts.Contains (gift)){
				gifts.Add (gift);
			}
		}

		return gifts;
	}

	public virtual List<Gift> GetReadyGifts ()
	{

		List<Gift> gifts = new List<Gift> ();

		foreach (string giftUid in ProfileService.Current.GiftsProgress.GiftsQueue) {
			
			Gift gift = GetGiftByUid (giftUid);
			
			if(gift != null && !gifts.Contains (gift)){
				gifts.Add (gift);
			}
		}
		
		return gifts;
	}



}
