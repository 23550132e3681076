// Stand-in for the Kongregate Mobile SDK for Unity (KongregateAPI): no real account and nothing is
// sent anywhere. Every analytics event the game sends is written to the log as one line. Opening
// the Kongregate window signs in one local user whose id and name come from the environment
// variables SOCIAL_USER_ID and SOCIAL_USER_NAME (defaults "local-user" and "Player"); receipts from
// the billing stand-in verify as VALID when they carry an orderId. Events reach the game's listener
// on the main thread in the next frame. Each Initialize (an app start) begins as a guest.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class KongregateAPI
{
    private static KongregateAPI api;

    private Action<string, string> eventListener;

    public KongAnalytics Analytics { get; }

    public KongMtx Mtx { get; }

    public KongMobile Mobile { get; }

    public KongServices Services { get; }

    private KongregateAPI()
    {
        Analytics = new KongAnalytics();
        Mtx = new KongMtx(this);
        Mobile = new KongMobile(this);
        Services = new KongServices();
    }

    public static KongregateAPI Initialize(long gameId, string apiKey)
    {
        api = new KongregateAPI();
        Record("initialized game " + gameId);
        return api;
    }

    public static KongregateAPI GetAPI()
    {
        return api;
    }

    public void SetEventBundleListener(GameObject gameObject, Action<string, string> listener)
    {
        eventListener = listener;
    }

    public void OnPause()
    {
    }

    public void OnResume()
    {
    }

    private void Send(string eventName, JObject data)
    {
        eventListener?.Invoke(eventName, data.ToString(Formatting.None));
    }

    private static void Record(string line)
    {
        Debug.Log("[Kongregate] " + line);
    }

    public static class Settings
    {
        public static bool Debug;
        public static int SwrveAppId;
        public static string SwrveApiKey;
        public static Dictionary<string, object> SwrveConfig;
        public static string AdjustAppToken;
        public static string AdjustEnvironment;
        public static Dictionary<string, object> AdjustEventTokenMap;
    }

    public class KongServices
    {
        internal bool signedIn;

        public bool IsGuest()
        {
            return !signedIn;
        }
    }

    public class KongMobile
    {
        private readonly KongregateAPI owner;

        internal KongMobile(KongregateAPI owner)
        {
            this.owner = owner;
        }

        public void ButtonSetNativeRendering(bool enabled)
        {
        }

        public void OpenKongregateWindow()
        {
            Engine.NextFrame(() =>
            {
                owner.Send("KONG_API_EVENT_OPENING_KONGREGATE", new JObject());
                if (owner.Services.IsGuest())
                {
                    string userId = LocalUser("SOCIAL_USER_ID", "local-user");
                    string userName = LocalUser("SOCIAL_USER_NAME", "Player");
                    owner.Services.signedIn = true;
                    Record("signed in " + userId + " (" + userName + ")");
                    owner.Send("KONG_API_EVENT_LOGIN_COMPLETE", new JObject { ["user_id"] = userId, ["username"] = userName });
                }
                owner.Send("KONG_API_EVENT_CLOSED_KONGREGATE", new JObject());
            });
        }

        private static string LocalUser(string variable, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public class KongMtx
    {
        private readonly KongregateAPI owner;
        private readonly Dictionary<string, string> statuses = new Dictionary<string, string>();

        internal KongMtx(KongregateAPI owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The signature is ignored and no server is asked: the presence of an orderId alone
        /// decides VALID, while the real SDK has Kongregate's servers check the receipt.
        /// </summary>
        public void VerifyGoogleReceipt(string receiptJson, string signature)
        {
            string transactionId = (string)JObject.Parse(receiptJson)["orderId"] ?? string.Empty;
            statuses[transactionId] = "PROCESSING";
            Engine.NextFrame(() =>
            {
                statuses[transactionId] = transactionId.Length > 0 ? "VALID" : "INVALID";
                Record("receipt " + transactionId + " " + statuses[transactionId]);
                owner.Send("KONG_API_EVENT_RECEIPT_VERIFICATION_COMPLETED", new JObject { ["transaction_id"] = transactionId });
            });
        }

        public string ReceiptVerificationStatus(string transactionId)
        {
            string status;
            return statuses.TryGetValue(transactionId, out status) ? status : "INVALID";
        }
    }

    public class KongAnalytics
    {
        /// <summary>
        /// The callback is dropped, so its common properties never join the events logged by
        /// AddEvent, whereas the real SDK adds them to each analytics event it sends.
        /// </summary>
        public void SetCommonPropsCallback(Func<Dictionary<string, object>> callback)
        {
        }

        public void AddEvent(string name, object data)
        {
            Record("event " + name + " " + JsonConvert.SerializeObject(data));
        }

        public void StartPurchase(string productId, int quantity, Dictionary<string, object> data)
        {
            Record("start_purchase " + productId + " " + quantity + " " + JsonConvert.SerializeObject(data));
        }

        public void FinishPurchase(string resultCode, string transactionId, Dictionary<string, object> data)
        {
            Record("finish_purchase " + resultCode + " " + transactionId + " " + JsonConvert.SerializeObject(data));
        }

        public void FinishPurchase(string resultCode, string transactionId, Dictionary<string, object> data, string dataSignature)
        {
            Record("finish_purchase " + resultCode + " " + transactionId + " " + JsonConvert.SerializeObject(data) + " " + dataSignature);
        }
    }

}
