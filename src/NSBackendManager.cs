/*
 * Defines analytics key constants, the data classes that Newtonsoft.Json fills from backend
 * replies, a backend client and a Google Play purchase manager. Each backend call builds a
 * BestHTTP POST whose callback is set up first, writes a JSON body and sends it. On reply the
 * callback deserializes the result and passes it to the per-call callback and then to the
 * manager-wide event. Cloud saves go out through SetDataAsync only once the IsFirstSyncProcessed
 * and IsConflictResolved flags allow it, or when forced. The purchase manager must be initialised
 * with Init before buying; it holds each Google purchase until Kongregate verification gives a
 * final status, then consumes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Text;
using BestHTTP;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Prime31;

/// <summary>
/// String constants for analytics event names and their parameter keys. Several keys share one
/// string across events (ad_type, context_of_offer, play_id, mode, map_name, mission_number), so
/// the parameter key from either event works.
/// </summary>
public class RRAnalyticsEventKey
{
	// Game specify events
	
	public const string CurrencyBalance = "currency_balance";
	public const string CurrencyBought = "currency_bought";
	public const string CurrencySpent = "currency_spent";
	public const string CurrencyEarned = "currency_earned";
	public const string OrdersAmountPlayed = "orders_amount_played";
	public const string OrdersAmountCompleted = "orders_amount_completed";
	public const string PlayerLevel = "player_level";
	public const string TutorialCompleted = "tutorial_completed";
	
	// Ads
	
	public const string AdStart = "ad_start";
	
	/// <summary>
	/// Parameter keys that go with the ad_start event.
	/// </summary>
	public const string AdStartIsOptional = "is_optional";
	public const string AdStartAdType = "ad_type";
	public const string AdStartContextOfOffer = "context_of_offer";
	
	public const string AdEnd = "ad_end";
	
	/// <summary>
	/// Parameter keys that go with the ad_end event.
	/// </summary>
	public const string AdEndReward = "reward";
	public const string AdEndAdType = "ad_type";
	public const string AdEndContextOfOffer = "context_of_offer";
	
	// GameDesign events
	
	// Design:Order:Start	
	public const string PlayStarts =  "play_starts"; 
	/// <summary>
	/// PlayStartsUid and PlayEndsUid are both "play_id", so a start record and its end record can
	/// be matched on that key.
	/// </summary>
	public const string PlayStartsUid =  "play_id"; 
	public const string PlayStartsMode =  "mode"; 
	public const string PlayStartsMap =  "map_name"; 
	public const string PlayStartsNumber =  "mission_number"; 
	
	// Design:ORder:End
	public const string PlayEnds =  "play_ends"; 
	public const string PlayEndsUid =  "play_id"; 
	public const string PlayEndsMode =  "mode"; 
	public const string PlayEndsMap =  "map_name"; 
	public const string PlayEndsNumber =  "mission_number"; 
	public const string PlayEndsAttemptCount =  "mission_attempt_count"; 
	public const string PlayEndsType =  "end_type"; // committed, fail, quit
	public const string PlayEndsCurrencyChange =  "soft_currency_change"; // only for committed= reward
	
	// Design:Tutorial:<TutorialStepName>:End	
	public const string TutorialStepEnds =  "tutorial_step_ends"; 
	/// <summary>
	/// Parameter keys for tutorial_step_ends; only tutorial_type and is_final carry notes on their
	/// allowed values.
	/// </summary>
	public const string TutorialStepEndsType =  "tutorial_type"; // order, storage
	public const string TutorialStepEndsDescription =  "description"; 
	public const string TutorialStepEndsNumber =  "step_number"; 
	public const string TutorialStepEndsIsFinal =  "is_final"; // true when tutorial is completed, so it no need to display tutorial more
	
	// Design:Economy:NumFile [float value]	
	public const string EconomyTransactions =  "economy_transactions"; 
	/// <summary>
	/// Parameter keys for economy_transactions; the currency change key has the same string as
	/// PlayEndsCurrencyChange.
	/// </summary>
	public const string EconomyTransactionsType =  "type"; 
	public const string EconomyTransactionsResourceSummary =  "resources_summary"; 
	public const string EconomyTransactionsCurrencyChange =  "soft_currency_change"; // only for committed= reward
	public const string EconomyTransactionsContext =  "context_of_offer"; // only for committed= reward
	
}
/// <summary>
/// NSBackendAuthResponse
/// </summary>
public class NSBackendAuthResponse
{
	/// <summary>
	/// Holds either a deserialized backend reply or a local failure. On a failed request
	/// Authenticate sets only Error, so Result stays null and callers must check Error first.
	/// </summary>
	NSBackendAuthResult result;
	NSBackendError error;
	
	public NSBackendAuthResponse ()
	{
	}

	public NSBackendError Error {
		get {
			return this.error;
		}
		set {
			error = value;
		}
	}

	public NSBackendAuthResult Result {
		get {
			return this.result;
		}
		set {
			result = value;
		}
	}

	#region implemented abstract members of Object

	public override string ToString ()
	{
		return string.Format ("[NSBackendAuthResponse: Error={0}, Result={1}]", Error, Result);
	}

	#endregion

}

/// <summary>
/// NSBackendDataResponse
/// </summary>
public class NSBackendDataResponse
{
	/// <summary>
	/// Same shape as the auth response. On success GetDataAsync fills Result.Message.WrappedValue
	/// by hand after deserializing; on failure only Error is set.
	/// </summary>
	NSBackendDataResult result;
	NSBackendError error;
	
	public NSBackendDataResponse ()
	{
	}
	
	public NSBackendError Error {
		get {
			return this.error;
		}
		set {
			error = value;
		}
	}
	
	public NSBackendDataResult Result {
		get {
			return this.result;
		}
		set {
			result = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendDataResponse: Error={0}, Result={1}]", Error, Result);
	}
	
	#endregion

}


/// <summary>
/// NSBackendError
/// </summary>

public class NSBackendError
{
	/// <summary>
	/// When the manager builds an error for a failed request, it sets only Message, so Code stays
	/// 0.
	/// </summary>
	int code;
	string message;

	public NSBackendError ()
	{
	}

	public string Message {
		get {
			return this.message;
		}
		set {
			message = value;
		}
	}

	public int Code {
		get {
			return this.code;
		}
		set {
			code = value;
		}
	}

	#region implemented abstract members of Object

	public override string ToString ()
	{
		return string.Format ("[NSBackendError: Message={0}, Code={1}]", Message, Code);
	}

	#endregion
}
/// <summary>
/// NSBackendDataResult
/// </summary>
public class NSBackendDataResult
{
	/// <summary>
	/// Filled from the "result" object of the cloud data reply. Newtonsoft maps JSON names to these
	/// properties without regard to case.
	/// </summary>
	int code;
	NSBackendDataMessage message;
	
	public NSBackendDataResult ()
	{
	}
	
	public NSBackendDataMessage Message {
		get {
			return this.message;
		}
		set {
			message = value;
		}
	}
	
	public int Code {
		get {
			return this.code;
		}
		set {
			code = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendDataResult: Message={0}, Code={1}]", Message, Code);
	}
	
	#endregion
}



/// <summary>
/// NSBackend auth result.
/// </summary>
public class NSBackendAuthResult
{
	/// <summary>
	/// Filled from the "result" object of the authentication reply.
	/// </summary>
	int code;
	NSBackendAuthMessage message;
	
	public NSBackendAuthResult ()
	{
	}
	
	public NSBackendAuthMessage Message {
		get {
			return this.message;
		}
		set {
			message = value;
		}
	}
	
	public int Code {
		get {
			return this.code;
		}
		set {
			code = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendAuthResult: Message={0}, Code={1}]", Message, Code);
	}
	
	#endregion
}


/// <summary>
/// NSBackend data message.
/// </summary>

public class NSBackendDataMessage
{
	/// <summary>
	/// The reply's JSON field is "Value", which does not match the WrappedValue property name.
	/// GetDataAsync therefore reads it from the raw JSON and sets it itself.
	/// </summary>
	string key;
	NSBackendWrappedJson wrappedValue;
	
	public NSBackendDataMessage ()
	{
	}
	
	public NSBackendWrappedJson WrappedValue {
		get {
			return this.wrappedValue;
		}
		set {
			wrappedValue = value;
		}
	}
	
	public string Key {
		get {
			return this.key;
		}
		set {
			key = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendDataMessage: Value={0}, Key={1}]", WrappedValue, Key);
	}
	
	#endregion
	
}

/// <summary>
/// NSBackend auth message.
/// </summary>
public class NSBackendAuthMessage
{
	/// <summary>
	/// Token and status strings read from the auth reply's message object.
	/// </summary>
	string accessToken;
	string status;
	string fbToken;

	public NSBackendAuthMessage ()
	{
	}

	public string FbToken {
		get {
			return this.fbToken;
		}
		set {
			fbToken = value;
		}
	}

	public string Status {
		get {
			return this.status;
		}
		set {
			status = value;
		}
	}

	public string AccessToken {
		get {
			return this.accessToken;
		}
		set {
			accessToken = value;
		}
	}

	#region implemented abstract members of Object

	public override string ToString ()
	{
		return string.Format ("[NSBackendAuthMessage: FbToken={0}, Status={1}, AccessToken={2}]", FbToken, Status, AccessToken);
	}

	#endregion
}

public class NSBackendWrappedJson
{
	/// <summary>
	/// The saved game payload as one string. SetDataAsync serializes it as an object with a single
	/// "Json" property, and GetDataAsync parses the returned Value back into this type.
	/// </summary>
	string json;
	
	public NSBackendWrappedJson ()
	{
	}
	
	public string Json {
		get {
			return this.json;
		}
		set {
			json = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendWrappedJson: Json={0}]", Json);
	}
	
	#endregion
	
}

/// <summary>
/// NSBackendDIResponse
/// </summary>
public class NSBackendDIResponse
{
	/// <summary>
	/// Starts as an empty list, so an instance not produced by deserialization still has a non-null
	/// Value.
	/// </summary>
	List<NSBackendDIItem> value = new List<NSBackendDIItem>();
	string id;
	string message;
	string userId;
	
	public NSBackendDIResponse ()
	{
	}
	
	public List<NSBackendDIItem> Value
	{
		get{
			return value;
		}
		set{
			this.value = value;
		}
	}
	
	public string UserId
	{
		get{
			return userId;
		}
		set{
			userId = value;
		}
	}
	
	public string Message
	{
		get{
			return message;
		}
		set{
			message = value;
		}
	}
	
	public string Id
	{
		get{
			return id;
		}
		set{
			id = value;
		}
	}
	
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendDIResponse: Value={0}, UserId={1}, Message={2}, Id={3}]", Value, UserId, Message, Id);
	}
	
	#endregion
	
}

/// <summary>
/// NSBackendDIItem
/// </summary>
public class NSBackendDIItem
{
	/// <summary>
	/// One entry of a divine intervention reply, kept as three raw strings.
	/// </summary>
	string field;
	string operation;
	string value;
	
	public NSBackendDIItem ()
	{
	}
	
	public string Operation
	{
		get{
			return operation;
		}
		set{
			operation = value;
		}
	}
	
	public string Field
	{
		get{
			return field;
		}
		set{
			field = value;
		}
	}

	public string Value
	{
		get{
			return value;
		}
		set{
			this.value = value;
		}
	}

	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSBackendDIItem: Operation={0}, Field={1}, Value={2}]", Operation, Field, Value);
	}
	
	#endregion
}

public class NSBackendManager
{
	/// <summary>
	/// Starts true, so at start-up only IsFirstSyncProcessed holds back uploads in SetDataAsync.
	/// </summary>
	bool isConflictResolved = true;
	/// <summary>
	/// Every endpoint path is appended to this base. It comes from the BACKEND_URL environment
	/// variable when that is set.
	/// </summary>
	string serverAddress = Environment.GetEnvironmentVariable("BACKEND_URL") ?? "https://game-backend.example";
	/// <summary>
	/// Sent as a string form field in Authenticate and as a JSON number in the other request
	/// bodies.
	/// </summary>
	int clientVersion = 21;
	
	public NSBackendManager ()
	{
	}
	
	/// <summary>
	/// Manager-wide events, each invoked after the per-call onComplete callback of the same
	/// request.
	/// </summary>
	public Action<NSBackendAuthResponse> OnUserAuthenticated { get; set; }
	public Action<NSBackendDataResponse> OnDataRecieved { get; set; }
	public Action<string> OnDataSent { get; set; }
	public Action<NSBackendDIResponse> OnDIRecieved { get; set; }
	
	public NSBackendWrappedJson LastDataRecived { get; set; }
	/// <summary>
	/// Starts false; until something sets it true, SetDataAsync drops every upload that is not
	/// forced.
	/// </summary>
	public bool IsFirstSyncProcessed { get; set; }
	
	public bool IsConflictResolved
	{
		get{
			return isConflictResolved;
		}
		set{
			this.isConflictResolved = value;
		}
	}
	
	/// <summary>
	/// Read from local settings on each access, so a token saved there after authentication is used
	/// by the next request.
	/// </summary>
	public string AccessToken
	{
		get{
			return LocalUserSettignsService.Instance.Manager.ServerAccessToken;
		}
	}
	
	/// <summary>
	/// True only when both the stored server token and the stored Facebook user ID are non-empty.
	/// </summary>
	public virtual bool IsAuthenticated
	{
		get{
			return !(string.IsNullOrEmpty(LocalUserSettignsService.Instance.Manager.ServerAccessToken)
				||
				string.IsNullOrEmpty(LocalUserSettignsService.Instance.Manager.FbUserId));
		}
	}
	
	/// <summary>
	/// Creates or updates the server user through form fields. If the settings manager is null, the
	/// method returns before Send, so neither onComplete nor OnUserAuthenticated ever fires.
	/// </summary>
	public virtual void Authenticate(string fbId, string userName, string socialToken, string email, 
		Action<NSBackendAuthResponse> onComplete){
		
		Debug.Log("Authenticate: " + fbId);

		var req = new HTTPRequest(new Uri(serverAddress + "/v1/user/createOrUpdate"), HTTPMethods.Post, 
			( request,  response) => {
				OnRequestFinished(request, response);
				// A null response as well as a non-success status both take the failure branch and
				// produce the same generic error.
				if(response != null && response.IsSuccess){
					// The same deserialized object goes to onComplete first and then to
					// OnUserAuthenticated.
					var backendResponse = JsonConvert.DeserializeObject<NSBackendAuthResponse>(response.DataAsText);
					if(onComplete != null)
						onComplete.Invoke(backendResponse);
					if(OnUserAuthenticated != null)
						OnUserAuthenticated(backendResponse);
				}else{
					var failedResponse = new NSBackendAuthResponse(){Error = new NSBackendError(){Message = "the request failed"}};
					if(onComplete != null)
						onComplete.Invoke(failedResponse);
					if(OnUserAuthenticated != null)
						OnUserAuthenticated(failedResponse);
				}
		});
		// This check comes after the request and its callback have been created, but the request
		// is only sent if the check passes.
		if(LocalUserSettignsService.Instance.Manager == null){
			Debug.LogWarning("LocalUserSettignsService.Instance.Manager == null");
			return;
		}
		// The Facebook ID is prefixed with "f", so fbId "123" is sent as "f123". Every other call
		// uses the same prefix, so the server sees one user ID.
		req.AddField("UserId", "f" + fbId);
		req.AddField("InstallId", LocalUserSettignsService.Instance.Manager.GetDeviceGuid());
		
		req.AddField("UserName", userName);
		// Friends and AccessToken are sent as empty strings on this call.
		req.AddField("Friends", string.Empty);
		req.AddField("ClientVersion", clientVersion.ToString());
		req.AddField("AccessToken", string.Empty);
		req.AddField("SocialToken", socialToken);
		req.AddField("Platform", Application.platform.ToString());
		// A null email becomes the text "no email"; an empty string is sent unchanged.
		req.AddField("Email", (email == null) ? "no email": email);
		req.AddHeader("Content-Type", "application/json");
		req.Send();
	}
	
	protected void OnRequestFinished (HTTPRequest request, HTTPResponse response)
	{
	}
	
	/// <summary>
	/// Requests the whole cloud save (Key "all"). On success the save arrives in
	/// Result.Message.WrappedValue, or null when the server holds nothing.
	/// </summary>
	public virtual void GetDataAsync(string fbId, Action<NSBackendDataResponse> onComplete){

		Debug.Log("GetDataAsync: " + fbId);
		var req = new HTTPRequest(new Uri(serverAddress + "/v1/cloudString/get"), HTTPMethods.Post, ( request,  response) => {
				OnRequestFinished(request, response);
				if(response != null && response.IsSuccess){
					var backendResponse = JsonConvert.DeserializeObject<NSBackendDataResponse>(response.DataAsText);
					// The reply is parsed a second time as a JToken so the raw
					// result.message.Value can be read. Newtonsoft cannot bind that field to
					// WrappedValue by name.
					JToken jObjHack = JObject.Parse(response.DataAsText);
					
					// An empty Value means no save exists. Otherwise the text is itself JSON, for
					// example {"Json":"{...}"}, which becomes a wrapped object whose Json is
					// "{...}".
					if (string.IsNullOrEmpty(jObjHack["result"]["message"]["Value"].ToString())){
						backendResponse.Result.Message.WrappedValue = null;
					}else{
					NSBackendWrappedJson wrappedValue = JsonConvert.DeserializeObject<NSBackendWrappedJson>(jObjHack["result"]["message"]["Value"].ToString());
						backendResponse.Result.Message.WrappedValue = wrappedValue;
					}
					if(onComplete != null)
						onComplete.Invoke(backendResponse);
					
					if(OnDataRecieved != null)
						OnDataRecieved(backendResponse);
				}else{
					var failedResponse = new NSBackendDataResponse(){Error = new NSBackendError(){Message = "the request failed"}};
					if(onComplete != null)
						onComplete.Invoke(failedResponse);
					
					if(OnDataRecieved != null)
						OnDataRecieved(failedResponse);
				}
		});
		 
		// Body fields; AccessToken is read from local settings at the moment the request is built.
		var myDictionary = new Dictionary<string, object>(){
			{"UserId", "f" + fbId}, 
			{"InstallId", LocalUserSettignsService.Instance.Manager.GetDeviceGuid()},
			{"Key", "all"},
			{"ClientVersion", clientVersion},
			{"AccessToken", AccessToken}};
		var serialized = JsonConvert.SerializeObject(myDictionary);
		// The body is sent as UTF-8 JSON bytes, matching the charset in the header set next.
		req.RawData = System.Text.Encoding.UTF8.GetBytes(serialized);
		req.SetHeader("Content-Type", "application/json; charset=UTF-8");
		
		req.Send();
	}
	
	/// <summary>
	/// Uploads targetJsonData as the whole save. It takes no callback; success is reported only
	/// through OnDataSent with the local time string, plus an analytics design event on either
	/// outcome.
	/// </summary>
	public virtual void SetDataAsync(string fbId, string targetJsonData, bool isForcesUpload = false){
		
		Debug.Log("SetDataAsync: " + fbId + " -> " + 
			IsFirstSyncProcessed + " : " + IsConflictResolved);
		// Both gates must pass unless the upload is forced. For example, IsFirstSyncProcessed
		// true, IsConflictResolved false and isForcesUpload false returns here without a request.
		if(!IsFirstSyncProcessed && !isForcesUpload){
			return;
		}
		if(!IsConflictResolved && !isForcesUpload){
			return;
		}
		
		var req = new HTTPRequest(new Uri(serverAddress + "/v1/cloudString/set"), HTTPMethods.Post, ( request,  response) => {
			
				OnRequestFinished(request, response);
				if(response != null && response.IsSuccess){
					if(OnDataSent != null)
						OnDataSent(DateTime.Now.ToString());
					// Design event names used to log sync success and sync failure.
					NSGameAnalyticsService.Instance.Manager.LogDisignEvent("PlayerProgress:Synchronization:Completed");
				}else{
					NSGameAnalyticsService.Instance.Manager.LogDisignEvent("PlayerProgress:Synchronization:Failed");
				}
		});
		
	 
		var myDictionary = new Dictionary<string, object>(){
			{"UserId", "f" + fbId}, 
				{"InstallId", LocalUserSettignsService.Instance.Manager.GetDeviceGuid()},
			{"Key", "all"},
			{"ClientVersion", clientVersion},
			{"AccessToken", AccessToken},
			{"Crc", targetJsonData.GetHashCode().ToString()},
			{"IsForce", true}, 
			{"Value", new NSBackendWrappedJson(){Json = targetJsonData}}};
		var serialized = JsonConvert.SerializeObject(myDictionary);
		req.RawData = System.Text.Encoding.UTF8.GetBytes(serialized);
		req.SetHeader("Content-Type", "application/json; charset=UTF-8");
		req.Send();
	}
	
	/// <summary>
	/// Fetches divine intervention data. On a null or failed response the callback returns early,
	/// so neither onComplete nor OnDIRecieved is invoked.
	/// </summary>
	public virtual void GetDivineIntervention(string fbId, Action<NSBackendDIResponse> onComplete){

		Debug.Log("GetDivineIntervention: " + fbId);
		var req = new HTTPRequest(new Uri(serverAddress + "/v1/divineIntervention/get"), HTTPMethods.Post, ( request,  response) => {
				OnRequestFinished(request, response);
					if(response == null || !response.IsSuccess)
						return;
					JToken jObjHack = JObject.Parse(response.DataAsText);
					// Only the result.message object is deserialized, so its fields map straight
					// onto NSBackendDIResponse.
					NSBackendDIResponse backendResponse = JsonConvert.DeserializeObject<NSBackendDIResponse>(jObjHack["result"]["message"].ToString());
					if(onComplete != null)
						onComplete.Invoke(backendResponse);
					
					if(OnDIRecieved != null)
						OnDIRecieved(backendResponse);
				
		});
		 
		var myDictionary = new Dictionary<string, object>(){
			{"UserId", "f" + fbId}, 
			{"ClientVersion", clientVersion},
			{"AccessToken", AccessToken}};
		var serialized = JsonConvert.SerializeObject(myDictionary);
		req.RawData = System.Text.Encoding.UTF8.GetBytes(serialized);
		req.SetHeader("Content-Type", "application/json; charset=UTF-8");
		
		req.Send();
	}
	
	/// <summary>
	/// Reports true only when the server's result.code reads "0". A failed request or any other
	/// code reports false.
	/// </summary>
	public virtual void ConsumeDivineIntervention(string fbId, string diObjectUid, Action<bool> onComplete){
		
		Debug.Log("ConsumeDivineIntervention: " + fbId);
		var req = new HTTPRequest(new Uri(serverAddress + "/v1/divineIntervention/consume"), HTTPMethods.Post, ( request,  response) => {
				OnRequestFinished(request, response);
				if(response == null || !response.IsSuccess)
				{
					if(onComplete != null)
						onComplete.Invoke(false);
					return;
				}
				JToken jObjHack = JObject.Parse(response.DataAsText);
				// The code token is compared as text. For example, {"result":{"code":0}} gives "0"
				// and true, while a code of 3 gives false.
				if(jObjHack["result"]["code"].ToString().Equals("0"))
				{
					if(onComplete != null)
						onComplete.Invoke(true);
				}
				else
				{
					if(onComplete != null)
						onComplete.Invoke(false);
				}
		});
		
		var myDictionary = new Dictionary<string, object>(){
			{"UserId", "f" + fbId}, 
			{"ClientVersion", clientVersion},
			{"AccessToken", AccessToken},
			{"Id", diObjectUid}};
		var serialized = JsonConvert.SerializeObject(myDictionary);
		req.RawData = System.Text.Encoding.UTF8.GetBytes(serialized);
		req.SetHeader("Content-Type", "application/json; charset=UTF-8");
		
		req.Send();
	}
}

/// <summary>
/// Keeps its GameObject alive across scene loads from the moment Start runs.
/// </summary>
public class NSCrashManager : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}

/// <summary>
/// Part of IAPGameSpecific lib.
/// IAP Manager for Google Play purchases.
/// </summary>

public class NSIAPManager : MonoBehaviour
{
	/// <summary>
	/// Starts false and becomes true when an inventory query succeeds. It is also set true after a
	/// purchase failure and after each finished verification.
	/// </summary>
	bool isReady;
	/// <summary>
	/// Replaced with a new list on every successful inventory query.
	/// </summary>
	List<NSIAPProduct> cachedStoreKitProduct = new List<NSIAPProduct>();
	/// <summary>
	/// Keys are store product IDs and values are game shop item names. Lookups in both directions
	/// use this map.
	/// </summary>
	Dictionary<string,string> productToShopItemMap = new Dictionary<string,string>();
	/// <summary>
	/// Purchases waiting for Kongregate receipt verification, keyed by order ID (empty string when
	/// the order ID is null). Each value is a GooglePurchase stored as object.
	/// </summary>
	Dictionary<string, object> mTransactionsInVerification = new Dictionary<string, object>();

    public Action<List<NSIAPProduct>> OnProductListReceivedEvent { get; set; }
    public Action<string> OnPurchaseCompleteVerifiedEvent { get; set; }
    public Action<string> OnPurchaseCompleteUnVerifiedEvent { get; set; }
    public Action<string> OnPurchaseFailedEvent { get; set; }
    public Action<string> OnPurchaseStartEvent { get; set; }

	public List<NSIAPProduct> CachedStoreKitProduct {
		get {
			return cachedStoreKitProduct;
		}
		set {
			cachedStoreKitProduct = value;
		}
	}

	public Dictionary<string, string> ProductToShopItemMap {
		get {
			return productToShopItemMap;
		}
		set {
			productToShopItemMap = value;
		}
	}

	public bool IsReady {
		get {
			return isReady;
		}
		set {
			isReady = value;
		}
	}

	/// <summary>
	/// Returns a new empty dictionary on each call; it is passed as the field set to Kongregate
	/// FinishPurchase.
	/// </summary>
	private Dictionary<string, object> getPurchaseFields() {
        var fields = new Dictionary<string, object>();
        return fields;
	}

	protected virtual void Start() {
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// The handler is added on enable and removed on disable, so verification results are only
	/// processed while this component is enabled.
	/// </summary>
	protected virtual void OnEnable() {
        NSKongregateService.Instance.Manager.ReceiptVerificationCompleteEvent += ReceiptVerificationCompleteEventHandler;
	}

	protected virtual void OnDisable() {
        NSKongregateService.Instance.Manager.ReceiptVerificationCompleteEvent -= ReceiptVerificationCompleteEventHandler;
	}

	protected virtual void ReceiptVerificationCompleteEventHandler() {
		VerificationComplete();
	}

	/// <summary>
	/// When the store is not ready, it starts a new inventory query and reports an immediate
	/// failure, so the caller must retry after the product list arrives. Otherwise it logs a
	/// Kongregate purchase start for quantity 1 and launches the Google purchase.
	/// </summary>
	public void PurchaseShopItem(string shopItem)  {
		if (!IsReady) {
			// можно пробовать ре енициализировать
			RequestProductInfo();
            if (OnPurchaseFailedEvent != null)
                OnPurchaseFailedEvent("Request product info");

			return;
		}

		// An unmapped shop item gives an empty product ID, which is still passed on to analytics
		// and to the store.
		var productId = GetProductIdByShopItem(shopItem);
		var debugData = new Dictionary<string, object>();
		KongregateAPI.GetAPI().Analytics.StartPurchase(productId, 1, debugData);
		
		GoogleIAB.purchaseProduct(productId);
        if (OnPurchaseStartEvent != null)
			OnPurchaseStartEvent(shopItem);
	}

	/// <summary>
	/// Queries the store for every product ID that is a key in the current map.
	/// </summary>
	public void RequestProductInfo() {
		GoogleIAB.queryInventory(productToShopItemMap.Keys.ToArray());
    }

    /// <summary>
    /// Must run before purchases. It stores the map, clears pending verifications, subscribes
    /// handlers for each billing event and then initialises Google billing with the public key.
    /// </summary>
    public void Init(string androidPublicKey, Dictionary<string,string> productToShopItemMap) {
		this.productToShopItemMap = productToShopItemMap;

		this.mTransactionsInVerification = new Dictionary<string, object>();

		// Once billing is supported, the inventory query uses the map passed to Init; that query's
		// success is what sets IsReady.
		GoogleIABManager.billingSupportedEvent += () => {
			var skus = productToShopItemMap.Keys.ToArray();
			GoogleIAB.queryInventory(skus);
		};

		// Each SKU becomes a product whose Price and FormattedPrice are both sku.price and whose
		// CurrencySymbol and CurrencyCode are both the currency code. Owned purchases in the
		// inventory are then sent to verification, so unconsumed purchases left over are handled
		// here.
		GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) => {
			CachedStoreKitProduct = new List<NSIAPProduct>();
			foreach (var sku in skus) {
				var product = new NSIAPProduct(){ProductId = sku.productId, 
					Price = sku.price,
					CurrencySymbol = sku.priceCurrencyCode,
					FormattedPrice = sku.price,
					CurrencyCode = sku.priceCurrencyCode};
				CachedStoreKitProduct.Add(product);
			}

			IsReady = true;

			if (OnProductListReceivedEvent != null) {
				OnProductListReceivedEvent(CachedStoreKitProduct);
			}

			foreach (var purchase in purchases) {
				Debug.Log("purchase query: " + purchase.productId);
				VerifyGoogleReceipt(purchase);
			}
		};

		GoogleIABManager.purchaseSucceededEvent += (purchase) => {
			Debug.Log("Google IAB callback - purchased product: " + purchase);
			VerifyGoogleReceipt(purchase);
		};

		// The failure message is used as the product ID in the analytics record.
		GoogleIABManager.purchaseFailedEvent += (string message, int code) => {
			Debug.Log("Google IAB callback - purchase failed: " + message +" code: " + code);
			var productId = message;
			
			var purchaseFields = getPurchaseFields();
			KongregateAPI.GetAPI().Analytics.FinishPurchase("FAIL", productId, purchaseFields);
			
			IsReady = true;
			if (OnPurchaseFailedEvent != null)
				OnPurchaseFailedEvent(message);
		};

		// After a consume, the order's Kongregate status picks the event: VALID fires the verified
		// event, INVALID the unverified one, and any other status fires nothing.
		GoogleIABManager.consumePurchaseSucceededEvent += (GooglePurchase purchase) => {
			Debug.Log("Google IAB callback - consume succeeded: " + purchase);

			var transactionId = purchase.orderId == null ? string.Empty:purchase.orderId;
			var api = KongregateAPI.GetAPI();
			var transactionStatus = api.Mtx.ReceiptVerificationStatus(transactionId);
			if (transactionStatus != "PROCESSING") {
				if (transactionStatus == "VALID") {
					if (OnPurchaseCompleteVerifiedEvent != null)
						OnPurchaseCompleteVerifiedEvent(purchase.productId);
				} else if (transactionStatus == "INVALID") {
					if (OnPurchaseCompleteUnVerifiedEvent != null)
						OnPurchaseCompleteUnVerifiedEvent(purchase.productId);
				}
			}
		};
		GoogleIABManager.consumePurchaseFailedEvent += (string message) => {
			Debug.Log("Google IAB callback - consume failed: " + message);
			if (OnPurchaseFailedEvent != null)
				OnPurchaseFailedEvent(message);
		};

		GoogleIAB.init(androidPublicKey);
    }

	/// <summary>
	/// Records the purchase before asking Kongregate to verify it. That way VerificationComplete
	/// can find it when ReceiptVerificationCompleteEvent fires.
	/// </summary>
	protected void VerifyGoogleReceipt(GooglePurchase purchase) {
        
		var transactionId = purchase.orderId == null ? string.Empty : purchase.orderId;
		mTransactionsInVerification[transactionId] = purchase;
		KongregateAPI.GetAPI().Mtx.VerifyGoogleReceipt(purchase.originalJson, purchase.signature);
	}

	/// <summary>
	/// Runs on each Kongregate verification-complete event and checks every pending order. Orders
	/// with a final status get an analytics finish and are consumed; orders still PROCESSING are
	/// kept for the next event.
	/// </summary>
	public void VerificationComplete() {
		Debug.Log("A receipt has finished verification");
		// Finished orders are left out of a new dictionary instead of being removed from the one
		// being enumerated, which would throw.
		var stillInVerification = new Dictionary<string, object>();
		var api = KongregateAPI.GetAPI();

		foreach(var transactionId in mTransactionsInVerification.Keys) {
			var transactionStatus = api.Mtx.ReceiptVerificationStatus(transactionId);
			if (transactionStatus != "PROCESSING") {
				Debug.Log("Verification for " + transactionId + " is " + transactionStatus);
				var tm = (GooglePurchase)mTransactionsInVerification[transactionId];
				
				if (transactionStatus == "VALID") {
					var purchaseFields = getPurchaseFields();
					// VALID receipts are reported as SUCCESS along with the signature; INVALID
					// ones as RECEIPT_FAIL without it. Any other final status is consumed with no
					// analytics record.
					KongregateAPI.GetAPI().Analytics.FinishPurchase("SUCCESS", tm.originalJson, 
					                                                purchaseFields, tm.signature);
				} else if (transactionStatus == "INVALID") {
					var purchaseFields = getPurchaseFields();
					KongregateAPI.GetAPI().Analytics.FinishPurchase("RECEIPT_FAIL", tm.originalJson, purchaseFields);
				}
			
				// We can now safely consume the item.
				Debug.Log("[IAP] consume Product: " + tm.productId);
				// Consuming raises consumePurchaseSucceededEvent or consumePurchaseFailedEvent,
				// which then fire the purchase result events.
				GoogleIAB.consumeProduct(tm.productId);
				IsReady = true;
			} else {
				Debug.Log("Still waiting on verification for " + transactionId);
                stillInVerification[transactionId] = mTransactionsInVerification[transactionId];
			}
		}

		mTransactionsInVerification = stillInVerification;
	}

	/// <summary>
	/// Scans every entry, so when two product IDs map to the same shop item the last one enumerated
	/// wins. Returns an empty string when nothing matches.
	/// </summary>
	public virtual string GetProductIdByShopItem(string shopItem){
		
		var pid = string.Empty;
		foreach(var keyPair in productToShopItemMap){
			if(keyPair.Value.Equals(shopItem))
			{
				pid = keyPair.Key;
			}
		}
		return pid;
	}
	
	/// <summary>
	/// Direct lookup by product ID; returns null rather than throwing when the ID is not in the
	/// map.
	/// </summary>
	public virtual string GetShopItemByProductId(string productId){
		if(productToShopItemMap.ContainsKey(productId)){
			return productToShopItemMap[productId];
		}
		return null;
	}

	/// <summary>
	/// Returns the first cached product whose mapped shop item equals shopItem. Returns null before
	/// any inventory has arrived or when no product matches.
	/// </summary>
	public virtual NSIAPProduct GetProductInfoByShopItem(string shopItem){

		foreach(var product in CachedStoreKitProduct){
			var pRaw = GetShopItemByProductId(product.ProductId);
			if(!string.IsNullOrEmpty(pRaw) && pRaw.Equals(shopItem)){
				return product;
			}
		}
		return null;
	}

	public virtual void LogProductMap(){

		foreach(var keyPair in productToShopItemMap){
		}
	}
	
	public virtual void RestorePurchases() {
	}
}
///<summary>
/// NSIAPProduct part of IAPGameSpecific lib.
/// Used by NSIAPManager.
/// </summary>
public class NSIAPProduct 
{
	public NSIAPProduct ()
	{
	}

	/// <summary>
	/// Filled from Google SKU data in Init; all price fields are store-supplied strings.
	/// </summary>
	public string ProductId {
		get;
		set;
	}

	public string Price {
		get;
		set;
	}

	public string CurrencySymbol {
		get;
		set;
	}

	public string CurrencyCode {
		get;
		set;
	}

	public string FormattedPrice {
		get;
		set;
	}

	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSIAPProduct: ProductId={0}, Price={1}, CurrencySymbol={2}, CurrencyCode={3}, FormattedPrice={4}]", ProductId, Price, CurrencySymbol, CurrencyCode, FormattedPrice);
	}
	
	#endregion
}

public class NSLocalNotification
{
	/// <summary>
	/// Plain data holder for a notification's fire time, texts and user info dictionary.
	/// </summary>
	DateTime fireDate;
	string alertBody;
	string alertTitle;
	System.Collections.IDictionary userInfo;

	public NSLocalNotification ()
	{
	}
	public System.Collections.IDictionary UserInfo {
		get {
			return userInfo;
		}
		set {
			userInfo = value;
		}
	}

	public string AlertTitle {
		get {
			return alertTitle;
		}
		set {
			alertTitle = value;
		}
	}
	
	public string AlertBody {
		get {
			return alertBody;
		}
		set {
			alertBody = value;
		}
	}
	public DateTime FireDate {
		get {
			return fireDate;
		}
		set {
			fireDate = value;
		}
	}
	#region implemented abstract members of Object
	
	public override string ToString ()
	{
		return string.Format ("[NSLocalNotification: UserInfo={0}, AlertTitle={1}, AlertBody={2}, FireDate={3}]", UserInfo, AlertTitle, AlertBody, FireDate);
	}
	
	#endregion
}

/// <summary>
/// Service for access NSBackendManager.
/// </summary>
public class NSBackendService : IWService<NSBackendService, NSBackendManager> {}

/// <summary>
/// Service for access NSIAPManager.
/// </summary>
public class NSIAPService : IWService<NSIAPService, NSIAPManager> { }
