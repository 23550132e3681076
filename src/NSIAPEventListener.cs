/*
 * Connects the in-app purchase manager's events to the spinner UI, the shop and the player
 * profile. While enabled it subscribes to the manager's product-list, purchase-start, failure and
 * completion events. It also applies any product list already cached in local user settings, so
 * shop prices are set before a fresh list arrives. A received list replaces the cache and copies
 * each product's formatted price into its shop item. A purchase start shows a spinner, which the
 * failure and completion handlers hide, and only a verified purchase queues a reward and logs
 * analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSIAPEventListener : MonoBehaviour
{
	protected virtual void Start()
	{
		// Keeps the listener alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	protected virtual void OnEnable()
	{
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnProductListReceivedEvent += OnProductListReceivedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseCompleteVerifiedEvent += OnPurchaseCompleteVerifiedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseCompleteUnVerifiedEvent += OnPurchaseCompleteUnVerifiedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseFailedEvent += OnPurchaseFailedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseStartEvent += OnPurchaseStartEventHandler;

		// An empty cache skips the update; the next received product list fills both the cache and
		// the prices.
		if (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.CachedIapProducts.Count > 0)
		{
			UpdateShopItemsForStore(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.CachedIapProducts);
		}
	}

	protected virtual void OnDisable()
	{
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnProductListReceivedEvent -= OnProductListReceivedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseCompleteVerifiedEvent -= OnPurchaseCompleteVerifiedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseCompleteUnVerifiedEvent -= OnPurchaseCompleteUnVerifiedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseFailedEvent -= OnPurchaseFailedEventHandler;
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.OnPurchaseStartEvent -= OnPurchaseStartEventHandler;
	}
	
	protected virtual void OnPurchaseStartEventHandler(string shopItemUid)
    {
        Debug.Log("[IAP] start");
		// The failure handler and both completion handlers hide this spinner.
		UISpinnerWindowController.ShowSpinner(30);
    }

    protected virtual void OnPurchaseFailedEventHandler(string errorMessage)
    {
        Debug.Log("[IAP] failed: " + errorMessage);
		UISpinnerWindowController.HideSpinner();
    }

    protected virtual void OnProductListReceivedEventHandler(List<NSIAPProduct> products)
    {
		// The list is stored before it is applied, so a later OnEnable can apply it again.
		IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.CachedIapProducts = products;
        UpdateShopItemsForStore(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.CachedIapProducts);
    }

    protected virtual void UpdateShopItemsForStore(List<NSIAPProduct> products)
    {
        foreach (NSIAPProduct product in products)
        {
            // Maps the store product id to a shop item uid; every product needs a matching shop
            // item for the price assignment below.
            string productId = IWService<NSIAPService, NSIAPManager>.Instance.Manager.GetShopItemByProductId(product.ProductId);
			
			IShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(productId);
			
			// The store's formatted price string replaces the shop item's formatted price.
			shopItem.CurrentPrice.FormattedPrice = product.FormattedPrice;
		}
    }

    protected virtual void OnPurchaseCompleteVerifiedEventHandler(string productUid)
    {
        Debug.Log("[IAP Listener]: purchased (verified): " + productUid);
		UISpinnerWindowController.HideSpinner();
		
		string shopItemUid = IWService<NSIAPService, NSIAPManager>.Instance.Manager.GetShopItemByProductId(productUid);
		
		// The reward is queued for every verified purchase, before any analytics is logged.
		ProfileService.Current.AddRewardToQueue(shopItemUid);
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified");
		
		// Coin packs 1 to 5 also get a per-pack design event, while other items get only the
		// generic event above.
		switch (shopItemUid)
		{
			case "shopitem.consumable.coins.1":
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified:CoinsPack1Purchased");
				break;

			case "shopitem.consumable.coins.2":
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified:CoinsPack2Purchased");
				break;

			case "shopitem.consumable.coins.3":
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified:CoinsPack3Purchased");
				break;

			case "shopitem.consumable.coins.4":
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified:CoinsPack4Purchased");
				break;

			case "shopitem.consumable.coins.5":
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Purchases:PurchaseVerified:CoinsPack5Purchased");
				break;

			default:
				break;
		}
    }

    protected virtual void OnPurchaseCompleteUnVerifiedEventHandler(string productUid)
    {
        // This event indicates that a purchase has been finished.
        Debug.Log("[IAP Listener]: purchased (unverified): " + productUid);
		// An unverified completion only hides the spinner and queues no reward.
		UISpinnerWindowController.HideSpinner();
    }
}
