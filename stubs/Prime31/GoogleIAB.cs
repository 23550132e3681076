// Stand-in for the Prime31 Google In-App Billing plugin (Prime31): no store and no money.
// Init succeeds, querying the inventory lists the skus the game asks for (no prices known), and
// every purchase is answered unpaid (purchaseFailedEvent with the sku as message) unless a test's
// own call has set GoogleIAB.PayForTests, in which case it succeeds with a GooglePurchase for the
// sku, owned until consumed. Every answer arrives on the main thread in the next frame.
// Each init (an app start) begins with nothing owned.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string orderId { get; set; }

        public string productId { get; set; }

        public string originalJson { get; set; }

        public string signature { get; set; }

        public override string ToString()
        {
            return originalJson;
        }
    }

    public class GoogleSkuInfo
    {
        public string productId { get; set; }

        public string price { get; set; }

        public string priceCurrencyCode { get; set; }
    }

    public static class GoogleIABManager
    {
        public static Action billingSupportedEvent;
        public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static Action<GooglePurchase> purchaseSucceededEvent;
        public static Action<string, int> purchaseFailedEvent;
        public static Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;
    }

    public static class GoogleIAB
    {
        // Google Play's response code for a purchase the user did not pay.
        private const int UserCancelled = 1;

        private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
        private static int orders;

        /// <summary>Set only by a test: purchases are then paid instead of answered unpaid.</summary>
        public static bool PayForTests;

        public static void init(string publicKey)
        {
            owned.Clear();
            orders = 0;
            Engine.NextFrame(() => GoogleIABManager.billingSupportedEvent?.Invoke());
        }

        public static void queryInventory(string[] skus)
        {
            var purchases = owned.ToList();
            var infos = skus.Select(sku => new GoogleSkuInfo { productId = sku, price = string.Empty, priceCurrencyCode = string.Empty }).ToList();
            Engine.NextFrame(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos));
        }

        public static void purchaseProduct(string sku)
        {
            if (!PayForTests)
            {
                Debug.Log("[GoogleIAB] purchase of " + sku + " not paid");
                Engine.NextFrame(() => GoogleIABManager.purchaseFailedEvent?.Invoke(sku, UserCancelled));
                return;
            }
            orders++;
            var purchase = new GooglePurchase { orderId = "test-order-" + orders, productId = sku, signature = string.Empty };
            purchase.originalJson = new JObject { ["orderId"] = purchase.orderId, ["productId"] = sku }.ToString(Newtonsoft.Json.Formatting.None);
            owned.Add(purchase);
            Debug.Log("[GoogleIAB] purchase of " + sku + " paid for a test: " + purchase.orderId);
            Engine.NextFrame(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
            if (purchase == null)
            {
                Engine.NextFrame(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke(sku + " is not owned"));
                return;
            }
            owned.Remove(purchase);
            Engine.NextFrame(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
        }
    }

}
