/*
 * Turns shop purchase events into GameAnalytics resource events, and passes the Facebook user id
 * to the GameAnalytics manager after user info loads. Three lookups classify each purchase from
 * its storage item uid and its shop item uid: whether coins flow in (Source) or out (Sink), how
 * many coins moved, and an operation label. Every event uses the lowercased coin currency name as
 * its currency and the shop item uid as its item id.
 */
using GameAnalyticsSDK;
using System;
using UnityEngine;

public class RRGAEventListener : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);

        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent += OnUserInfoLoadedEventHandler;
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);

        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent -= OnUserInfoLoadedEventHandler;
    }

    protected virtual void OnUserInfoLoadedEventHandler(NSFBUser user, NSFBResult result)
    {
        if (result.Status == NSFBResultStatus.Success)
        {
            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.SetFacebookId(user.Id);
        }
    }

    protected virtual void OnPurchasedItemEventHandler(PurchasedItemEvent purchasedItemEvent)
    {
        // All three lookups receive the same pair of items. For example, buying the coins storage
        // item gives Source, the shop item's Amount, and "purchase".
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogResourceEvent(GetResourceType(purchasedItemEvent.PurchasedItem, purchasedItemEvent.TargetShopItem), Currency.Coins.ToString().ToLower(), GetChangeAmount(purchasedItemEvent.PurchasedItem, purchasedItemEvent.TargetShopItem), GetResourceOperation(purchasedItemEvent.PurchasedItem, purchasedItemEvent.TargetShopItem), purchasedItemEvent.TargetShopItem.Uid);
    }

    public int GetChangeAmount(IPurchaseableItem item, IShopItem shopItem)
    {
        // Buying the coins storage item, or any of the four reward shop items, reports the shop
        // item's Amount. Everything else reports the price paid; for example, a unit priced at 300
        // reports 300.
        switch (item.Uid)
        {
            case "storageitem/consumable/Coins":
                return (int)shopItem.Amount;
        }

        switch (shopItem.Uid)
        {
            case "shopitem.consumable.coins.kong.login":
            case "shopitem.consumable.coins.fb.login":
            case "shopitem.consumable.coins.free.ad":
            case "shopitem.consumable.coins.spec.ad":
                return (int)shopItem.Amount;
        }

        return (int)shopItem.CurrentPrice.TargetPriceAmount;
    }

    public GAResourceFlowType GetResourceType(IPurchaseableItem item, IShopItem shopItem)
    {
        // The storage item is checked first. Every listed storage item except coins is a Sink, and
        // the coins item is a Source.
        switch (item.Uid)
        {
            case "storageitem/bonus/Carnival":
            case "storageitem/bonus/Crosswalk":
            case "storageitem/bonus/Hotdog":
            case "storageitem/bonus/RoadRepair":
            case "storageitem/bonus/Robot":
                return GAResourceFlowType.Sink;

            case "storageitem/consumable/Taxi":
            case "storageitem/consumable/Medkit":
                return GAResourceFlowType.Sink;

            case "storageitem/consumable/Coins":
                return GAResourceFlowType.Source;

            case "storageitem/region/1":
            case "storageitem/region/2":
            case "storageitem/region/3":
            case "storageitem/region/4":
            case "storageitem/region/5":
            case "storageitem/region/6":
                return GAResourceFlowType.Sink;

            case "storageitem/units/Raccoon":
            case "storageitem/units/Vegan":
            case "storageitem/units/Ninja":
            case "storageitem/units/Mummy":
            case "storageitem/units/Unicorn":
            case "storageitem/units/Dino":
                return GAResourceFlowType.Sink;
        }

        // Unlisted storage items fall through to this shop item check. The four reward shop items
        // count as Source, and anything else defaults to Sink.
        switch (shopItem.Uid)
        {
            case "shopitem.consumable.coins.kong.login":
            case "shopitem.consumable.coins.fb.login":
            case "shopitem.consumable.coins.free.ad":
            case "shopitem.consumable.coins.spec.ad":
                return GAResourceFlowType.Source;
        }

        return GAResourceFlowType.Sink;
    }

    public string GetResourceOperation(IPurchaseableItem item, IShopItem shopItem)
    {
        // Here the shop item is checked first, which is the reverse of GetResourceType. For
        // example, a reward shop item granting a region gets "reward" as its label but Sink as its
        // flow.
        switch (shopItem.Uid)
        {
            case "shopitem.consumable.coins.kong.login":
            case "shopitem.consumable.coins.fb.login":
            case "shopitem.consumable.coins.free.ad":
            case "shopitem.consumable.coins.spec.ad":
                return "reward";
        }

        switch (item.Uid)
        {
            case "storageitem/bonus/Carnival":
            case "storageitem/bonus/Crosswalk":
            case "storageitem/bonus/Hotdog":
            case "storageitem/bonus/RoadRepair":
            case "storageitem/bonus/Robot":
                return "upgrade";

            case "storageitem/consumable/Taxi":
            case "storageitem/consumable/Medkit":
                return "boost";

            case "storageitem/consumable/Coins":
                return "purchase";

            case "storageitem/region/1":
            case "storageitem/region/2":
            case "storageitem/region/3":
            case "storageitem/region/4":
            case "storageitem/region/5":
            case "storageitem/region/6":
                return "region";

            case "storageitem/units/Raccoon":
            case "storageitem/units/Vegan":
            case "storageitem/units/Ninja":
            case "storageitem/units/Mummy":
            case "storageitem/units/Unicorn":
            case "storageitem/units/Dino":
                return "character";
        }

        // Items matched by neither switch get "notype".
        return "notype";
    }
}
