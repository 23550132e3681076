/*
 * Thin wrapper that forwards design, resource and Facebook-id calls to the GameAnalytics SDK; Init
 * and LogEvent do nothing.
 */
using System;
using UnityEngine;
using GameAnalyticsSDK;


public class NSGameAnalyticsManager
{
	public virtual void Init()
	{
		
	}

	public virtual void SetFacebookId(string fbId)
	{
		GameAnalytics.SetFacebookId(fbId);
	}

	public virtual void LogEvent()
	{
	}
	
	public virtual void LogResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
	{
		// Currency and item type are lowercased, so "Coins" and "coins" are logged as one value,
		// while the item id is sent unchanged.
		GameAnalytics.NewResourceEvent(flowType, currency.ToLower(), amount, itemType.ToLower(), itemId);
	}
	
	public virtual void LogDisignEvent(string eventId)
	{
		GameAnalytics.NewDesignEvent(eventId);
	}
	
	public virtual void LogDisignEvent(string eventId, float eventValue)
	{
		GameAnalytics.NewDesignEvent(eventId, eventValue);
	}
}
