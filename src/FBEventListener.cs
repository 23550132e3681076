/*
 * Grants a one-time Facebook login reward and keeps its object alive across scene loads. While
 * enabled it listens to the Facebook manager's login event. After a successful login it queues the
 * configured shop item, unless the current profile already has that reward.
 */
using System;
using UnityEngine;

public class FBEventListener : MonoBehaviour
{
	protected virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	protected virtual void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps a single handler attached only
		// while the object is enabled.
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent += OnLoginedEventHandler;
	}
	
	protected virtual void OnDisable()
	{
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent -= OnLoginedEventHandler;
	}
	
	protected virtual void OnLoginedEventHandler(NSFBResult result)
	{
		if (result.Status == NSFBResultStatus.Success && !ProfileService.Current.IsHasReward(IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid))
		{
			ProfileService.Current.AddRewardToQueue(IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid);
		}
	}
}
