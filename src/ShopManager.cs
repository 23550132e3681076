/*
 * Answers shop questions and carries out purchases against the item list loaded by
 * DataStorageManager and the player profile. Lookups match shop items to purchasable items by
 * ItemUid and take the first match. Purchases branch on the price currency. Real and Reward credit
 * coins by the shop item's Amount without a balance check, while any other currency is checked
 * against the matching profile cash, deducted and turned into a stored item. Each successful path
 * registers the shop item Uid as purchased, calls onPurchased, raises PurchasedItemEvent and logs
 * an economy_transactions analytics event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class ShopManager : DataStorageManager<ShopItem>
{
    public override void InitStorage(IDataMapper<IEnumerable<ShopItem>> dataMapper, Action onComplete)
    {
        // Only defers to the base storage initialisation; onComplete is passed on unchanged.
        base.InitStorage(dataMapper, onComplete);
    }

    public IShopItem GetShopItemByPurchaseableItemUid(string itemUid)
    {
        // Returns null when no stored item has this ItemUid; with duplicates, the first in storage
        // order wins.
        return StorageItems.FirstOrDefault(x => x.ItemUid.Equals(itemUid));
    }

    public IShopItem GetShopItemByPurchaseableItem(IPurchaseableItem purchaseableItem)
    {
        return StorageItems.FirstOrDefault(x => x.ItemUid.Equals(purchaseableItem.Uid));
    }

    public List<ShopItem> GetShopItemsByPurchaseableItem(IPurchaseableItem purchaseableItem)
    {
        // Unlike the single lookup, returns every shop item offering this purchasable item, as a
        // new list that is empty when none match.
        return StorageItems.Where(x => x.ItemUid.Equals(purchaseableItem.Uid)).ToList();
    }

    public List<ShopItem> GetShopItemsByPurchaseableItem(IPurchaseableItem purchaseableItem,
        List<string> filterUids)
    {
        // Same as above, but drops shop items whose own Uid, not ItemUid, appears in filterUids.
        return StorageItems.Where(x => x.ItemUid.Equals(purchaseableItem.Uid)
            && !filterUids.Contains(x.Uid)).ToList();
    }

    public virtual bool IsItemPurchased(IPurchaseableItem purchaseableItem)
    {
        // Keyed by the purchasable item's Uid in the profile's PurchasedStorageItems; the shop
        // list plays no part.
        return IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.PurchasedStorageItems.
            ContainsKey(purchaseableItem.Uid);
    }

    public virtual bool IsCanPurchase(IPurchaseableItem purchaseableItem)
    {
        // With no shop entry for the item, it counts as not purchasable.
        IShopItem targetShopItem = GetShopItemByPurchaseableItem(purchaseableItem);

        if (targetShopItem != null)
        {
            return IsCanPurchase(targetShopItem);
        }

        return false;
    }

    /// <summary>
    /// Real and Reward prices always pass because no in-game cash is spent. Other currencies
    /// compare that currency's profile cash with the undiscounted DefaultPriceAmount. For example,
    /// 90 coins against a default of 100 with discount 20 fails, even though the charge in
    /// PurchaseItem would be 80.
    /// </summary>
    public virtual bool IsCanPurchase(IShopItem shopItem)
    {
        
        if (shopItem == null)
        {
            return false;
        }

        if (shopItem.CurrentPrice.Currency == Currency.Real)
        {
            return true;
        }

        if (shopItem.CurrentPrice.Currency == Currency.Reward)
        {
            return true;
        }

        Cash currentCash =
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[
                shopItem.CurrentPrice.Currency];

        if ((int) currentCash.Amount >= (int) shopItem.CurrentPrice.DefaultPriceAmount)
        {
            return true;
        }

        
        return false;
    }

    /// <summary>
    /// Same rules as IsCanPurchase(IShopItem), without the null check, but on a shortfall it also
    /// opens the not-enough-coins popup before returning false.
    /// </summary>
    public virtual bool CheckEnoughMoney(IShopItem shopItem)
    {
        
        if (shopItem.CurrentPrice.Currency == Currency.Real)
        {
            return true;
        }

        if (shopItem.CurrentPrice.Currency == Currency.Reward)
        {
            return true;
        }

        Cash currentCash =
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[
                shopItem.CurrentPrice.Currency];

        if ((int) currentCash.Amount >= (int) shopItem.CurrentPrice.DefaultPriceAmount)
        {
            return true;
        }

        // The popup's confirm action opens the shop on the Coins tab; its cancel action does
        // nothing.
        UIPopupWindowController popup = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

         popup.ShowPopup(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.not.enough.coins"),
                    IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.not.enough.coins"),
                    () =>
                    {
                        UIShopWindowController.OpenShop(ShopTabType.Coins);
                    },
                    () =>
                    {
                    }); 

        return false;
    }

    public virtual void PurchaseItem(IPurchaseableItem purchaseableItem, IShopItem shopItem, Action<IPurchaseableItem> onPurchased)
    {
        
        // Dispatches on the price currency; only the cash branch below checks the balance.
        if (shopItem.CurrentPrice.Currency == Currency.Real)
        {
            PurchaseForReal(purchaseableItem, shopItem, onPurchased);
        }
        else if (shopItem.CurrentPrice.Currency == Currency.Reward)
        {
            PurchaseForReward(purchaseableItem, shopItem, onPurchased);
        }
        else
        {
            Cash currentCash =
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[
                    shopItem.CurrentPrice.Currency];

            // Same gate as IsCanPurchase: the balance must reach DefaultPriceAmount, while the
            // deduction and SpentAmount use the discounted TargetPriceAmount. With 100 coins, a
            // default of 100 and discount 20, the balance drops to 20 and SpentAmount rises by 80.
            if ((int) currentCash.Amount >= (int) shopItem.CurrentPrice.DefaultPriceAmount)
            {
                currentCash.Amount = (int) currentCash.Amount - (int) shopItem.CurrentPrice.TargetPriceAmount;
                currentCash.SpentAmount = (int) currentCash.SpentAmount + (int) shopItem.CurrentPrice.TargetPriceAmount;

                // Adds shopItem.Amount to the profile storage under the purchasable item's Uid;
                // the returned container is used only in the debug log.
                var itemContainer =
                    IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.AddStorageItem(
                        purchaseableItem.Uid,
                        shopItem.Amount);

                // зарегистрируваты як куплений
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RegisterPurchase(shopItem.Uid);

                // onPurchased runs before PurchasedItemEvent is raised, so the callback sees the
                // updated balance and storage before any event listener does.
                if (onPurchased != null)
                {
                    onPurchased(purchaseableItem);
                }

                PurchasedItemEvent purchaseEvent = new PurchasedItemEvent();
                purchaseEvent.PurchasedItem = purchaseableItem;
                purchaseEvent.TargetShopItem = shopItem;
                EventDispatcher.Instance.Raise(purchaseEvent);


                Dictionary<string, object> resourceEventDictionary = new Dictionary<string, object>();
                resourceEventDictionary.Add("type", shopItem.ItemUid);
                resourceEventDictionary.Add("resources_summary", shopItem.Uid);
                // Spending is logged as a negative soft-currency change, for example -80 for the
                // purchase above.
                resourceEventDictionary.Add("soft_currency_change", -((int)shopItem.CurrentPrice.TargetPriceAmount));
                resourceEventDictionary.Add("context_of_offer", "Shop Screen");
                IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", resourceEventDictionary);


                Debug.Log("[ShopManager] purchased: " + purchaseableItem.Uid + " amount: " + shopItem.Amount + " current: " +
                          itemContainer.Amount);
            }
            else
            {
                // On a shortfall nothing changes and onPurchased is not called; only the popup is
                // shown.
                UIPopupWindowController popup = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

                popup.ShowPopup(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.not.enough.coins"),
                           IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.not.enough.coins"),
                           () =>
                           {
                               UIShopWindowController.OpenShop(ShopTabType.Coins);
                           },
                           () =>
                           {
                           });
            }
        }
    }

    public virtual void PurchaseItem(IPurchaseableItem purchaseableItem, Action<IPurchaseableItem> onPurchased)
    {
        // Uses the first shop item for this purchasable item, as GetShopItemByPurchaseableItem
        // returns it.
        var shopItem = GetShopItemByPurchaseableItem(purchaseableItem);

        PurchaseItem(purchaseableItem, shopItem, onPurchased);
    }

    public virtual void PurchaseForReal(IPurchaseableItem purchaseableItem, IShopItem shopItem, Action<IPurchaseableItem> onPurchased)
    {
        // Credits shopItem.Amount to the Coins cash and to BoughtAmount whatever the item is,
        // without touching storage items; no cash is checked or spent here.
        Cash currentCash =
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[
                Currency.Coins];
        currentCash.Amount = (int)currentCash.Amount + (int)shopItem.Amount;
        currentCash.BoughtAmount = (int)currentCash.BoughtAmount + (int)shopItem.Amount;

        // зарегистрируваты як куплений
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RegisterPurchase(shopItem.Uid);

        if (onPurchased != null)
        {
            onPurchased(purchaseableItem);
        }

        PurchasedItemEvent purchaseEvent = new PurchasedItemEvent();
        purchaseEvent.PurchasedItem = purchaseableItem;
        purchaseEvent.TargetShopItem = shopItem;
        EventDispatcher.Instance.Raise(purchaseEvent);

        // Unlike the other purchase paths, this one uploads the profile. When the backend is
        // authenticated, it also stamps LastSyncDate with local time before serializing, so the
        // JSON pushed under the FbUserId setting carries that date.
        IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();

        if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
        {
            ProfileService.Current.LastSyncDate = DateTime.Now.ToString();
            IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject(ProfileService.Current), false);
        }
        // Only the five listed coin pack uids send a design event; any other uid skips it, but the
        // economy event below is still logged.
        switch (shopItem.Uid)
        {
            case "shopitem.consumable.coins.1":
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:CoinsPack1Purchased");
                break;
            case "shopitem.consumable.coins.2":
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:CoinsPack2Purchased");
                break;
            case "shopitem.consumable.coins.3":
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:CoinsPack3Purchased");
                break;
            case "shopitem.consumable.coins.4":
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:CoinsPack4Purchased");
                break;
            case "shopitem.consumable.coins.5":
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:CoinsPack5Purchased");
                break;
        }

        Dictionary<string, object> resourceEventDictionary = new Dictionary<string, object>();
        // Logged as IAP with a positive soft-currency change equal to the coins granted.
        resourceEventDictionary.Add("type", "IAP");
        resourceEventDictionary.Add("resources_summary", shopItem.Uid);
        resourceEventDictionary.Add("soft_currency_change", (int)shopItem.Amount);
        resourceEventDictionary.Add("context_of_offer", "Shop Screen");
        IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", resourceEventDictionary);

    }

    public virtual void PurchaseForReward(IPurchaseableItem purchaseableItem, IShopItem shopItem, Action<IPurchaseableItem> onPurchased)
    {
        // Credits shopItem.Amount to the Coins cash and EarnedAmount, as PurchaseForReal does, but
        // with no profile upload or backend sync.
        Cash currentCash =
     IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[
         Currency.Coins];
        currentCash.Amount = (int)currentCash.Amount + (int)shopItem.Amount;
        currentCash.EarnedAmount = (int)currentCash.EarnedAmount + (int)shopItem.Amount;

        // зарегистрируваты як куплений
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RegisterPurchase(shopItem.Uid);

        if (onPurchased != null)
        {
            onPurchased(purchaseableItem);
        }

        PurchasedItemEvent purchaseEvent = new PurchasedItemEvent();
        purchaseEvent.PurchasedItem = purchaseableItem;
        purchaseEvent.TargetShopItem = shopItem;
        EventDispatcher.Instance.Raise(purchaseEvent);

        // Analytics depend on the price currency: Coins logs nothing, Real logs an IAP event,
        // Reward logs a Reward event, and any other currency logs nothing. From PurchaseItem this
        // is only reached with Reward.
        switch (shopItem.CurrentPrice.Currency)
        {
            case Currency.Coins:
                // Mine Coins 
                break;
            case Currency.Real:
                // IAP
                Dictionary<string, object> resourceEventDictionary2 = new Dictionary<string, object>();
                resourceEventDictionary2.Add("type", "IAP");
                resourceEventDictionary2.Add("resources_summary", shopItem.Uid);
                resourceEventDictionary2.Add("soft_currency_change", (int)shopItem.Amount);
                resourceEventDictionary2.Add("context_of_offer", "Shop Screen");
                IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", resourceEventDictionary2);
                break;
            case Currency.Reward:
                //Rewards
                Dictionary<string, object> resourceEventDictionary = new Dictionary<string, object>();
                resourceEventDictionary.Add("type", "Reward");
                resourceEventDictionary.Add("resources_summary", shopItem.Uid);
                resourceEventDictionary.Add("soft_currency_change", (int)shopItem.Amount);
                
                    // The three configured login and special-ad reward uids are attributed to Main
                    // Screen; the watch-ad uid and all others go to Shop Screen.
                    if (shopItem.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid) ||
                shopItem.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid) ||
                shopItem.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid))
                {
                    resourceEventDictionary.Add("context_of_offer", "Main Screen");

                }
                else if (shopItem.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.WatchAdShopItemUid))
                {
                    resourceEventDictionary.Add("context_of_offer", "Shop Screen");
                }
                else
                {
                    resourceEventDictionary.Add("context_of_offer", "Shop Screen");
                }
                
                IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", resourceEventDictionary);
                break;
        }
    }
}
