/*
 * Wraps the Facebook Unity SDK behind callback-style methods for init, login, logout, user info
 * and avatar loading. Each request stores its caller's callback in the single OnHandleResultEvent
 * slot and gives FB a handler. That handler converts the SDK result with ToFBResult, updates the
 * cached user or avatar, then invokes the stored callback and the matching public event. Because
 * the slot is shared, starting a second request before the first returns replaces the first
 * caller's callback. A successful login loads the user info and avatar, and an init that finds a
 * session loads the user info.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class NSFacebookManager:INSFacebookManager
		{
		private NSFBUser cachedUserInfo;
		private Texture2D cachedUserAvatar;
		private string lastResponse;
		private string logMessage;	
		/// <summary>
		/// Holds only the most recent request's callback, and every SDK handler reads it from here.
		/// </summary>
		private Action<NSFBResult> OnHandleResultEvent {get; set;}	
		
		public System.Action<NSFBResult> OnLoginedEvent{ get; set;}
		public System.Action<NSFBResult> OnInitedEvent{ get; set;}
		public System.Action<NSFBUser, NSFBResult> OnUserInfoLoadedEvent{ get; set;}
		public System.Action<Texture2D, NSFBResult> OnUserAvatarLoadedEvent{ get; set;}
		
		public string CurrentSocialToken
		{
			get 
			{ 
				// Needs a logged-in session, since AccessToken.CurrentAccessToken is null without
				// one.
				return AccessToken.CurrentAccessToken.TokenString; 
			}
		}
		
		public string CurrentUserId 
		{
			get 
			{ 
				return AccessToken.CurrentAccessToken.UserId; 
			}
		}
		
		public Texture2D CachedUserAvatar
		{
			get 
			{ 
				return cachedUserAvatar; 
			}
			
			set 
			{ 
				cachedUserAvatar = value; 
			}
		}
		
		public NSFBUser CachedUserInfo
		{
			get 
			{ 
				return cachedUserInfo; 
			}
			
			set 
			{ 
				cachedUserInfo = value; 
			}
		}
		
		public string LogMessage
		{
			get 
			{ 
				return logMessage; 
			}
			
			set 
			{ 
				logMessage = value; 
			}
		}
		
		public string LastResponse
		{
			get 
			{ 
				return lastResponse; 
			}
			
			set 
			{ 
				lastResponse = value; 
			}
		}
		
		
		public virtual bool IsLogined
		{
			get
			{
				return FB.IsLoggedIn;
			}
		}
		
		public virtual void LoadUserAvatar(Action<NSFBResult> onUserAvatarLoaded)
		{
			OnHandleResultEvent = onUserAvatarLoaded;
            FB.API("/me/picture", HttpMethod.GET, LoadUserAvatarHandler);
		}
		
		protected virtual void LoadUserAvatarHandler(IGraphResult result)
		{
			NSFBResult fbResult = ToFBResult(result);
			// The avatar is cached only when the call has no error and returns a texture, but the
			// stored callback runs in every case.
			if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
			{
				cachedUserAvatar = result.Texture;
				if (OnUserAvatarLoadedEvent != null) 
				{
					OnUserAvatarLoadedEvent(cachedUserAvatar, fbResult);
				}
			}
			
			if (OnHandleResultEvent != null) 
			{
				OnHandleResultEvent(fbResult);
			}
		}
		
		public virtual void LoadUserInfo(Action<NSFBResult> onUserInfoLoaded)
		{
			// With info already cached, no request is made: the callback gets a bare Success with
			// no Result, and OnUserInfoLoadedEvent is not raised.
			if (cachedUserInfo == null)
			{
				OnHandleResultEvent = onUserInfoLoaded;
				FB.API("/me?fields=picture,name,email", HttpMethod.GET, LoadUserInfoHandler);
			}
			else if (onUserInfoLoaded != null)
			{
				onUserInfoLoaded(new NSFBResult() { Status = NSFBResultStatus.Success });
			}
		}
		
		protected virtual void LoadUserInfoHandler(IResult result)
		{
			NSFBResult fbResult = ToFBResult(result);
			
			if (fbResult.Status == NSFBResultStatus.Success)
			{
				NSFBUser user = JsonConvert.DeserializeObject<NSFBUser> (result.RawResult);
				// The avatar URL sits nested at picture.data.url in the raw JSON, so it is read
				// separately from the typed deserialization.
				user.AvatarUrl = JObject.Parse (result.RawResult)["picture"]["data"]["url"].ToString ();
				
				cachedUserInfo = user;
				
				if (OnHandleResultEvent != null) 
				{
					OnHandleResultEvent(fbResult);
				}
				
				if (OnUserInfoLoadedEvent != null) 
				{
					OnUserInfoLoadedEvent(user, fbResult);
				}
			}
			else
			{
				if (OnHandleResultEvent != null) 
				{
					OnHandleResultEvent(fbResult);
				}
				
				if (OnUserInfoLoadedEvent != null) 
				{
					OnUserInfoLoadedEvent(null, fbResult);
				}
			}
		}
		
		
		public virtual void Login(System.Action<NSFBResult> onLogined)
		{
			OnHandleResultEvent = onLogined;
			// The result arrives later in LogingResultHandler, while the attempt event is logged
			// right away.
			FB.LogInWithReadPermissions (new List<string>() { "public_profile", "email", "user_friends" }, LogingResultHandler);
        	
			IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:FB:LoginAttempt");
		}
		
        protected virtual void LogingResultHandler(IResult result)
        {
            NSFBResult fbResult = ToFBResult(result);
        	if (OnHandleResultEvent != null) 
			{
				OnHandleResultEvent(fbResult);
			}
			
			if (OnLoginedEvent != null) 
			{
				OnLoginedEvent(fbResult);
			}
			
			if (fbResult.Status == NSFBResultStatus.Success)
			{
				// Each of these calls overwrites OnHandleResultEvent with an empty lambda, which
				// is why the login callback is invoked first, above.
				LoadUserInfo((fbUserResult)=>{});
				LoadUserAvatar((fbUserResult)=>{});
				
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:FB:LoginCompleted");
			}
			else
			{
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:FB:LoginFailed");
			}
        }
		
		public virtual void Logout()
		{
			// Clearing the cache makes LoadUserInfo fetch again after the next login.
			CachedUserAvatar = null;
			CachedUserInfo = null;
			FB.LogOut();
		}
		
		public virtual void Init(Action<NSFBResult> onInited)
		{
			OnHandleResultEvent = onInited;
			// The SDK calls OnHideUnity with whether the game is currently shown.
			FB.Init (OnInitComplete, OnHideUnity);
		}
		
		private void OnInitComplete()
		{
			LastResponse = "[Facebook] Success Response: OnInitComplete Called\n";
			LogMessage = string.Format ("[Facebook] OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",FB.IsLoggedIn,	FB.IsInitialized);
      
			if (AccessToken.CurrentAccessToken != null) 
			{
				LogMessage = "[Facebook] AccessToken: " + AccessToken.CurrentAccessToken.ToString();
			}
			
			NSFBResult res = new NSFBResult();
			res.Result = null;
			// Init reports Success every time, and carries no SDK result object.
			res.Status = NSFBResultStatus.Success;
			res.LogMessage = LogMessage;
			
			if (OnHandleResultEvent != null) 
			{
				OnHandleResultEvent(res);
			}
			
			if (FB.IsLoggedIn)
			{
				// An existing session restores the cached user info without a new login.
				LoadUserInfo((fbUserResult)=>{});
			}			
		}
		
		private void OnHideUnity(bool isGameShown)
		{
			LastResponse = string.Format ("[Facebook] Success Response: OnHideUnity Called {0}\n", isGameShown);
			LogMessage = "[Facebook] Is game shown: " + isGameShown;
		}
		
		protected virtual NSFBResult ToFBResult(IResult result)
		{
			NSFBResult fbResult = new NSFBResult();
			
			fbResult.Result = result;
			
			// For a null result, Status keeps its default of Error (0), and Result is null.
			if (result == null)
			{
				LastResponse = "[Facebook] Null Response\n";
				LogMessage = LastResponse;
				fbResult.LogMessage = LogMessage;
				return fbResult;
			}

			// Checked in order: error, then cancel, then non-empty raw data; a response matching
			// none of these counts as Error.
			if (!String.IsNullOrEmpty (result.Error)) 
			{
				LastResponse = "[Facebook] Error Response:\n" + result.Error;
				fbResult.LogMessage = LastResponse;
				fbResult.Status = NSFBResultStatus.Error;
			} 
			else if (result.Cancelled) 
			{
				LastResponse = "[Facebook] Cancelled Response:\n" + result.RawResult;
				fbResult.LogMessage = LastResponse;
				fbResult.Status = NSFBResultStatus.Canceled;
			} 
			else if (!String.IsNullOrEmpty (result.RawResult)) 
			{
				LastResponse = "[Facebook] Success Response:\n" + result.RawResult;
				fbResult.LogMessage = LastResponse;
				fbResult.Status = NSFBResultStatus.Success;
			} 
			else 
			{
				LastResponse = "[Facebook] Empty Response\n";
				fbResult.LogMessage = LastResponse;
				fbResult.Status = NSFBResultStatus.Error;
			}
			
			LogMessage = "[Facebook]: " + result.ToString ();
			
			return fbResult;
		}
		
		protected void HandleResult(IResult result)
		{
			
		}
	}
