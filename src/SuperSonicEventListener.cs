/*
 * Reports rewarded-video ad starts and granted rewards from the Supersonic manager to the
 * analytics manager as "ad_start" and "ad_end" events. Both events carry the ad type. They add a
 * context_of_offer entry only for the two reward uids they recognize, "revive" and the free-coins
 * shop item.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperSonicEventListener : MonoBehaviour
{
    protected virtual void Start()
    {
        // The object survives scene loads, so the subscriptions made in OnEnable stay active.
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnEnable()
    {
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnGetReward += OnGetRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnCancelReward += OnCancelRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnStart += OnStartEventHandler;
    }

    protected virtual void OnDisable()
    {
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnGetReward -= OnGetRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnCancelReward -= OnCancelRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnStart -= OnStartEventHandler;
    }

    protected virtual void OnGetRewardEventHandler(IAdRewardAdapter adRewardAdapter)
    {
        // The end event also records the reward uid. For example, a revive logs ad_type "Rewarded
        // Video", reward "revive" and context_of_offer "Revival Screen".
        Dictionary<string, object> adEndDictionary = new Dictionary<string, object>();
        adEndDictionary.Add("ad_type", "Rewarded Video");
        adEndDictionary.Add("reward", adRewardAdapter.TargetReward.RewardUid);

        // Uids not listed here produce an event with no context_of_offer entry.
        switch (adRewardAdapter.TargetReward.RewardUid)
        {
            case "revive":
                adEndDictionary.Add("context_of_offer", "Revival Screen");
                break;

            case "shopitem.consumable.coins.free.ad":
                adEndDictionary.Add("context_of_offer", "Shop Free Coins");
                break;
        }

        IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("ad_end", adEndDictionary);
    }

    protected virtual void OnCancelRewardEventHandler(IAdRewardAdapter adRewardAdapter)
    {
    }

    protected virtual void OnStartEventHandler(IAdRewardAdapter adRewardAdapter)
    {
        Dictionary<string, object> adStartDictionary = new Dictionary<string, object>();
        // Start events mark the ad as optional and, unlike end events, leave out the reward uid.
        adStartDictionary.Add("is_optional", true);
        adStartDictionary.Add("ad_type", "Rewarded Video");

        switch (adRewardAdapter.TargetReward.RewardUid)
        {
            case "revive":
                adStartDictionary.Add("context_of_offer", "Revival Screen");
                break;

            case "shopitem.consumable.coins.free.ad":
                adStartDictionary.Add("context_of_offer", "Shop Free Coins");
                break;
        }

        IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("ad_start", adStartDictionary);
    }
}
