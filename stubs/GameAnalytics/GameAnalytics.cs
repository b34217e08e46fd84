// Stand-in for the GameAnalytics SDK: no server; each event is kept in Events and printed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        private static void Send(string e)
        {
            lock (Events) Events.Add(e);
            Console.WriteLine("GameAnalytics: " + e);
        }

        public static void NewDesignEvent(string eventName) { Send("design " + eventName); }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01)
        {
            Send("progression " + status + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score)
        {
            Send("progression " + status + " " + progression01 + " " + score);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Send("resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // This stub drops the receipt and signature. The real SDK sends them with the business
            // event so that the purchase can be validated.
            Send("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }

        public static void SetCustomDimension01(string customDimension) { Send("dimension01 " + customDimension); }
        public static void SetCustomDimension02(string customDimension) { Send("dimension02 " + customDimension); }
    }
}
