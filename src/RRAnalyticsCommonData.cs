/*
 * Builds a new dictionary of player-state values for analytics on each call. It reads coin totals,
 * order statistics, the player level and one tutorial flag from the current profile.
 */
using System.Collections.Generic;

public class RRAnalyticsCommonData : IAnalyticsCommonData
{
    public Dictionary<string, object> GetCommonData()
    {
        // The four coin figures are cast to int. The tutorial flag falls back to false when the
        // profile has no "HowToUnlockRegion" entry, so a missing entry does not make the indexer
        // throw.
        Dictionary<string, object> commonData = new Dictionary<string, object>
        {
            { "currency_balance", (int)ProfileService.Current.CurrentCashes[Currency.Coins].Amount },
            { "currency_bought", (int)ProfileService.Current.CurrentCashes[Currency.Coins].BoughtAmount },
            { "currency_spent", (int)ProfileService.Current.CurrentCashes[Currency.Coins].SpentAmount },
            { "currency_earned", (int)ProfileService.Current.CurrentCashes[Currency.Coins].EarnedAmount },
            { "orders_amount_played", ProfileService.Current.Statistic.GetStat("orders.played.count") },
            { "orders_amount_completed", ProfileService.Current.Statistic.GetStat("orders.completed") },
            { "player_level", ProfileService.Current.CurrentPlayerLevel.CurrentLevel },
            { "tutorial_completed", ProfileService.Current.TutorialStates.ContainsKey("HowToUnlockRegion") ? ProfileService.Current.TutorialStates["HowToUnlockRegion"] : false }
        };

        return commonData;
    }
}
