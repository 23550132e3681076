// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): every event the game sends is
// written to the log as one line; nothing is sent anywhere.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        public static void SetFacebookId(string facebookId)
        {
            Record("facebook_id:" + facebookId);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design:" + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("design:" + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource:" + flowType + ":" + currency + ":" + amount.ToString(CultureInfo.InvariantCulture) + ":" + itemType + ":" + itemId);
        }

        private static void Record(string line)
        {
            Debug.Log("[GameAnalytics] " + line);
        }
    }
}
