/*
 * Handles Kongregate login events raised through EventDispatcher and supplies Kongregate analytics
 * with common properties. OnEnable registers the login listener, plus a callback that copies
 * values from the analytics service's common data into Kongregate-named keys. OnDisable removes
 * only the listener. On each login, the configured Kong login shop item is queued unless the
 * profile already has it, and a design event is logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KongEventListener : MonoBehaviour
{
	protected virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	protected virtual void OnEnable()
	{
		EventDispatcher.Instance.AddListener<NSKongLoginEvent>(this.OnKongLoginEventHandler, ListnerPriority.Normal);

        KongregateAPI api = KongregateAPI.GetAPI();
        // Kongregate calls this whenever it needs the common properties, so the values are read
        // fresh each time; a key absent from the common data makes the dictionary indexer throw
        // KeyNotFoundException.
        api.Analytics.SetCommonPropsCallback( () =>
            {
            	Dictionary<string, object> data = IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.AnalyticsCommonData.GetCommonData();
            	Dictionary<string, object> parameters = new Dictionary<string, object>
            	{
            	    {"soft_currency_balance", data["currency_balance"]},
            	    {"soft_currency_bought", data["currency_bought"]},
            	    {"soft_currency_spent", data["currency_spent"]},
            	    {"soft_currency_earned", data["currency_earned"]},
            	
            	    {"num_pve_played", data["orders_amount_played"]},
            	    {"num_pve_won", data["orders_amount_completed"]},
            	    {"player_level", data["player_level"]},
            	    {"tutorial_completed", data["tutorial_completed"]}
            	};
            
                return parameters;
            });
	}
	
	protected virtual void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<NSKongLoginEvent>(this.OnKongLoginEventHandler, ListnerPriority.Normal);
	}
	
	private void OnKongLoginEventHandler(NSKongLoginEvent kongLoginEvent)
	{
		if (!ProfileService.Current.IsHasReward(IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid))
		{
			ProfileService.Current.AddRewardToQueue(IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid);
		}
		
		// This event is logged on every login, including logins where no reward is queued.
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:Kong:LoginCompleted");
	}
}
