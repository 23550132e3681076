using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Events with no payload, raised through EventDispatcher when the Kongregate SDK reports login,
/// panel open or panel close.
/// </summary>
public class NSKongLoginEvent : GameEvent
{
	
}

public class NSKongOpenPanelEvent : GameEvent
{
	
}

public class NSKongClosePanelEvent : GameEvent
{
	
}

public class NSKongregateManager : MonoBehaviour
{
	/// <summary>
	/// One instance of each event is reused for every raise instead of allocating one per SDK
	/// callback.
	/// </summary>
	private NSKongLoginEvent cachedLoginEvent = new NSKongLoginEvent();
	private NSKongOpenPanelEvent cachedOpenPanelEvent = new NSKongOpenPanelEvent();
	private NSKongClosePanelEvent cachedClosePanelEvent = new NSKongClosePanelEvent();
	
	public Action ReceiptVerificationCompleteEvent { get; set; }
	
	public virtual void Init(Action onComplete)
	{	
	}
	
	protected virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// All Settings are filled in before Initialize is called. Keep new settings above that call.
	/// </summary>
	protected void OnEnable()
	{
   		KongregateAPI.Settings.Debug = false; // change to true for Kong debug logging
        KongregateAPI.Settings.SwrveAppId = IWService<ConfigService, RRConfig>.Instance.Manager.SwrveAndroidAppIdProd;
        KongregateAPI.Settings.SwrveApiKey = IWService<ConfigService, RRConfig>.Instance.Manager.SwrveAndroidApiKeyProd;
        KongregateAPI.Settings.SwrveConfig = new Dictionary<string, object>
        {
            // Android config
            { "swrve.senderId", "YOUR_SWRVE_SENDER_ID" }
        };
        KongregateAPI.Settings.AdjustAppToken = IWService<ConfigService, RRConfig>.Instance.Manager.AdjustAppToken;
        KongregateAPI.Settings.AdjustEnvironment = "production";
        KongregateAPI.Settings.AdjustEventTokenMap = new Dictionary<string, object>
        {
            {"install", IWService<ConfigService, RRConfig>.Instance.Manager.AdjustInstallEventToken},
            {"sale", IWService<ConfigService, RRConfig>.Instance.Manager.AdjustSaleEventToken},
            {"session", IWService<ConfigService, RRConfig>.Instance.Manager.AdjustSessionEventToken}
        };

        // Initialize Kongregate plugin and set message callback.
        KongregateAPI api = KongregateAPI.Initialize(IWService<ConfigService, RRConfig>.Instance.Manager.KongGameId, IWService<ConfigService, RRConfig>.Instance.Manager.KongMobileAPIKey);
        // SDK events arrive here by name. Promo awards are accepted but ignored, and unlisted
        // names fall through.
        api.SetEventBundleListener(
            gameObject, // Specify object name to handle message
            (eventName, eventJSON) => // Handle messages as a delegate method
            {
            	 Debug.Log("[Kong] Kongregate API Event Bundle name: [" + eventName + "] params: [" + eventJSON + "]");

                switch (eventName)
                {
                    case "KONG_API_EVENT_PROMO_AWARD":
                        break;

                    case "KONG_API_EVENT_LOGIN_COMPLETE":
                        // Handle Kongregate plugin has completed login
						EventDispatcher.Instance.Raise(cachedLoginEvent);
                        break;

                    case "KONG_API_EVENT_OPENING_KONGREGATE":
                        // Kongregate plugin is opening UI e.g. for friend invites, stat submission, store preview e.t.c.
                        EventDispatcher.Instance.Raise(cachedOpenPanelEvent);
                        break;

                    case "KONG_API_EVENT_CLOSED_KONGREGATE":
                        // The Kongregate plugin has finished with UI and the app can resume
                        EventDispatcher.Instance.Raise(cachedClosePanelEvent);
                        break;
					
					// Because the API layer will block market transactions until receipt verification is done, client-side server calls need to occur
					// after verification completes to accurately reflect a user's balance of virtual currencies.
					case "KONG_API_EVENT_RECEIPT_VERIFICATION_COMPLETED":
						// With no handler assigned, the verification event is dropped.
						if (ReceiptVerificationCompleteEvent != null)
						{
							ReceiptVerificationCompleteEvent();
						}
						break;
                }
            }
        );

        // Disable native rendering of the Kong window
        api.Mobile.ButtonSetNativeRendering(false);
	}
	
	/// <summary>
	/// Forwards app pause and resume to the SDK, which must already be initialized in OnEnable.
	/// </summary>
	protected virtual void OnApplicationPause(bool pausing)
	{
	    KongregateAPI api = KongregateAPI.GetAPI();
	    if (pausing)
	    {
	        api.OnPause();
	    }
	    else
	    {
	        api.OnResume();
	    }
	}
	
	/// <summary>
	/// A guest session counts as not logged in.
	/// </summary>
	public virtual bool IsLogined
	{
		get
		{
			KongregateAPI api = KongregateAPI.GetAPI();
			return !api.Services.IsGuest();
		}
	}
	
	public virtual void OpenPanel()
	{
        KongregateAPI api = KongregateAPI.GetAPI();
        api.Mobile.OpenKongregateWindow();
	}
}
