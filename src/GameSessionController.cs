/*
 * Runs one play session over its lifetime. Init stores the session, street controller and profile.
 * StartSession switches the session to Running, subscribes to gameplay events and starts the
 * street. StopSession removes the subscriptions, stops the street, settles coins, statistics and
 * analytics, then raises a stop event. Between the two, handlers count crossed streets, add coin
 * trophies and keep ActiveBonusControllers in step with bonus events. Pause freezes and resumes
 * time only while the session runs and the game field window is on top.
 */
using UnityEngine;
using BehaviourMachine;

using System.Collections.Generic;
using GameAnalyticsSDK;

public class GameSessionController : IWBaseMonoBehaviour
{
	/// <summary>
	/// The attribute applies to activeSession, the next declared field, so the session is
	/// serialized by Unity.
	/// </summary>
	[SerializeField]
	#region Variables
	private GameSession activeSession;
	
	private UserProfile currentPlayerProfile;
	
	private StreetController activeStreetController;
	
	private Camera gameCamera;
	
	private Transform streetView;
	
	/// <summary>
	/// Guards StopSession against running twice. StartSession clears it before its own Running
	/// check, so a stopped session can be started again.
	/// </summary>
	private bool isSessionStoped;
	
	/// <summary>
	/// Mirrors whether Pause froze time. StartSession resets it, and Pause ignores requests equal
	/// to its current value.
	/// </summary>
	private bool isPaused;
	
	/// <summary>
	/// Maps each active bonus type to its controller. The bonus handlers add and remove entries.
	/// </summary>
	private Dictionary<BonusType, BonusController> activeBonusControllers = new Dictionary<BonusType, BonusController>();
	#endregion
	
	
	#region Properties
    public bool IsPaused
	{
		get { return this.isPaused; }
		set { this.isPaused = value; }
	}
	
    public Transform StreetView
	{
		get { return this.streetView; }
		set { this.streetView = value; }
	}

	public Camera GameCamera
	{
		get { return this.gameCamera; }
		set { this.gameCamera = value; }
	}
	
	
	public Dictionary<BonusType, BonusController> ActiveBonusControllers
	{
		get { return this.activeBonusControllers; }
		set { this.activeBonusControllers = value; }
	}

	public GameSession ActiveSession
	{
		get { return this.activeSession; }
		set { this.activeSession = value; }
	}

    public bool IsSessionStoped
	{
		get { return this.isSessionStoped; }
		set { this.isSessionStoped = value; }
	}
	
	public StreetController ActiveStreetController
	{
		get { return this.activeStreetController; }
		set { this.activeStreetController = value; }
	}

	public UserProfile CurrentPlayerProfile
	{
		get { return this.currentPlayerProfile; }
		set { this.currentPlayerProfile = value; }
	}
	#endregion
	
	
	#region Unity Callbacks
	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}
	#endregion
	
	
	
	
	
	#region Publics
    /// <summary>
    /// Must run before StartSession, which reads ActiveSession and ActiveStreetController. The
    /// fresh bonus dictionary drops controllers left over from an earlier session.
    /// </summary>
    public virtual void Init(GameSession gameSession, StreetController streetController, UserProfile playerProfile)
    {
        this.ActiveSession = gameSession;
		this.ActiveStreetController = streetController;
		this.CurrentPlayerProfile = playerProfile;
		
        this.activeBonusControllers = new Dictionary<BonusType, BonusController>();
    }
	
    /// <summary>
    /// If the session is already Running, it only clears the stop flag and returns, so listeners
    /// are not registered twice.
    /// </summary>
    public virtual void StartSession()
    {
        // isSessionStoped set true in 'StopSession()'
        this.IsSessionStoped = false;
		
        if (this.ActiveSession.CurrentState == GameSessionState.Running)
            return;
        
        this.isPaused = false;
		
        this.ActiveSession.CurrentState = GameSessionState.Running;
		
		// Builds the play id by adding the order object's hash to the hash of the current game
		// time and printing the sum in decimal; int addition wraps silently on overflow. The same
		// id goes into both play_starts and play_ends.
		this.ActiveSession.CurrentOrder.GeneratedUid = (this.ActiveSession.CurrentOrder.GetHashCode() + Time.time.GetHashCode()).ToString();
		
        // The order starts out marked canceled. Only StopSession's delivered branch clears the
        // mark, so an undelivered session keeps it.
        this.ActiveSession.CurrentOrder.IsCanceled = true;
		
        // Register events
        EventDispatcher.Instance.AddListener<GetTrophyEvent>(this.OnGetTrophyEventHandler, ListnerPriority.High);
        // StopSession removes each listener with the same priority used here: trophy and
        // street-crossing handlers are high, deactivation is low.
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(this.OnUnitCrossStreetEventHandler, ListnerPriority.High);
        EventDispatcher.Instance.AddListener<BonusActivatedEvent>(this.OnBonusActivatedEventHandler);
        EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHandler, ListnerPriority.Low);
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(this.OnUnitReviveEventHandler);
		
        // Play region of Game Session
        this.ActiveStreetController.StartPlay();
		
		// The region is looked up only to report its level with the Game:Run design event.
		Region region = RegionService.Instance.Manager.GetStorageItem(ActiveSession.CurrentOrder.RegionUid);
		NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Run", region.RegionLevel);
		
		Dictionary<string, object> workProps = new Dictionary<string, object>();
		workProps.Add("play_id", ActiveSession.CurrentOrder.GeneratedUid);
		workProps.Add("mode", "Order");
		workProps.Add("map_name", ActiveSession.CurrentOrder.RegionUid);
		// mission_number is the count of completed orders before this play, read before
		// StopSession adds one on delivery.
		workProps.Add("mission_number", ProfileService.Current.Statistic.GetStat("orders.completed"));
		
        AnalyticsService.Instance.Manager.LogEvent("play_starts", workProps);
		
		// Counts every started play, whether or not it is later delivered.
		ProfileService.Current.Statistic.IncreseStat("orders.played.count", 1);
		
        // Raised after the listeners are registered and the street is playing, so receivers see a
        // running session; it carries this controller.
        GameSessionStartEvent gameSessionStartEvent = new GameSessionStartEvent();
		gameSessionStartEvent.GameSessionController = this;
        EventDispatcher.Instance.Raise(gameSessionStartEvent);


		// The first-run tutorial launches on every start until the tutorial service reports it
		// complete. Pause refuses to act until then.
		if (!TutorialService.Instance.Manager.IsTutorialComplete("FirstRun"))
		{
	        TutorialController tutorialController =  TutorialService.Instance.Manager.CreateTutorial("FirstRun");
			tutorialController.LaunchTutorial("FirstRun");
		}
    }
	

    /// <summary>
    /// A second call returns at once, so rewards and statistics are settled only once per start.
    /// </summary>
    public virtual void StopSession()
    {
        if (this.IsSessionStoped)
            return;
        
        Debug.Log("STOP RUN SESSION");
        
        this.IsSessionStoped = true;

        // A delivered order sends the unit controller back to the pool, marks the session
        // Completed and clears the canceled mark set in StartSession.
        if (this.ActiveSession.CurrentOrder.IsDelivered)
        {
            // Hide UnitController to Pool
            NSPoolService.Instance.Manager.Return(this.ActiveStreetController.CurrentUnitController);
			
            this.ActiveSession.CurrentState = GameSessionState.Completed;
            this.ActiveSession.CurrentOrder.IsCanceled = false;
			
			
			
			Region region = RegionService.Instance.Manager.GetStorageItem(ActiveSession.CurrentOrder.RegionUid);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Order:Delivered", region.RegionLevel);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent(string.Format("Game:OrdersDelivered:{0}", ProfileService.Current.Statistic.GetStat("orders.completed")));
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent(string.Format("Area:{0}:Order:Delivered", region.RegionLevel));
			
        }
		else
		{
			Region region = RegionService.Instance.Manager.GetStorageItem(ActiveSession.CurrentOrder.RegionUid);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Order:Failed", region.RegionLevel);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent(string.Format("Area:{0}:Order:Failed", region.RegionLevel));
		}
		
		
        // The delivered branch has already set Completed, which has no case here, so only
        // undelivered sessions can log Cancelled or Retry. A session stopped while still Running
        // logs only Game:Order:Failed above.
        switch (this.ActiveSession.CurrentState)
        {
            case GameSessionState.Canceled:
			Region region1 = RegionService.Instance.Manager.GetStorageItem(ActiveSession.CurrentOrder.RegionUid);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Order:Cancelled", region1.RegionLevel);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent(string.Format("Area:{0}:Order:Cancelled", region1.RegionLevel));
				break;
            
            case GameSessionState.Restarted:
			Region region2 = RegionService.Instance.Manager.GetStorageItem(ActiveSession.CurrentOrder.RegionUid);
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Order:Retry", region2.RegionLevel);
                break;
			
            case GameSessionState.InProgress:
                break;
            case GameSessionState.Running:
                break;
        }
        
        // Unregister events
        EventDispatcher.Instance.RemoveListener<GetTrophyEvent>(this.OnGetTrophyEventHandler, ListnerPriority.High);
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(this.OnUnitCrossStreetEventHandler, ListnerPriority.High);
        EventDispatcher.Instance.RemoveListener<BonusActivatedEvent>(this.OnBonusActivatedEventHandler);
        EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(this.OnUnitReviveEventHandler);

        // Hide roads of region of Session
        this.ActiveStreetController.StopPlay();
		
        // Resets the time scale in case Pause left it at 0, so what follows the session is not
        // frozen.
        Time.timeScale = 1;
		
		// Coins gathered during the session go to both the balance and the earned total, delivered
		// or not; 40 coins raise each by 40.
		ProfileService.Current.CurrentCashes[Currency.Coins].Amount += this.ActiveSession.Coins;
		ProfileService.Current.CurrentCashes[Currency.Coins].EarnedAmount += this.ActiveSession.Coins;
		
		NSGameAnalyticsService.Instance.Manager.LogResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, Currency.Coins.ToString(), this.ActiveSession.Coins, "earned", "orderDelivered_animalsCoins");

		Dictionary<string, object> analtyticsProps = new Dictionary<string,object>();
		analtyticsProps.Add("play_id", ActiveSession.CurrentOrder.GeneratedUid);
		analtyticsProps.Add("mode", "Order");
		analtyticsProps.Add("map_name", ActiveSession.CurrentOrder.RegionUid);
		analtyticsProps.Add("mission_number", ProfileService.Current.Statistic.GetStat("orders.completed"));
		// Reports the stored failed attempts for this order plus one, so after two failures it
		// sends 3. The key is removed on delivery.
		analtyticsProps.Add("mission_attempt_count", ProfileService.Current.Statistic.GetStat(string.Format("order_attempt_{0}", ActiveSession.CurrentOrder.Uid)) + 1);
		// end_type is the state name at this point, for example Completed after a delivery.
		analtyticsProps.Add("end_type", ActiveSession.CurrentState.ToString());
		// On delivery, the reported change is the target reward from CalculateTargetReward instead
		// of the collected coins.
		if (ActiveSession.CurrentOrder.IsDelivered)
			analtyticsProps.Add("soft_currency_change", ActiveSession.CalculateTargetReward());
		else
			analtyticsProps.Add("soft_currency_change", ActiveSession.Coins);
		
        AnalyticsService.Instance.Manager.LogEvent("play_ends", analtyticsProps);
		
		// A delivery resets the attempt counter and raises the overall, per-region and
		// per-item-type completion stats. A failure raises the attempt counter read above and the
		// canceled count.
		if (ActiveSession.CurrentOrder.IsDelivered)
		{
			ProfileService.Current.Statistic.RemoveKey(string.Format("order_attempt_{0}", ActiveSession.CurrentOrder.Uid));
			ProfileService.Current.Statistic.IncreseStat("orders.completed", 1);
			ProfileService.Current.Statistic.IncreseStat(string.Format("{0}.{1}", "orders.completed.for", ActiveSession.CurrentOrder.RegionUid), 1);
			ProfileService.Current.Statistic.IncreseStat(string.Format("{0}.{1}", "orders.completed", ActiveSession.CurrentOrder.OrderItemType), 1);
		}
		else
		{
			ProfileService.Current.Statistic.IncreseStat(string.Format("order_attempt_{0}", ActiveSession.CurrentOrder.Uid), 1);
			ProfileService.Current.Statistic.IncreseStat("orders.canceled", 1);
		}

        // Raised last, after coins and stats are settled, so listeners read the final values.
        GameSessionStopEvent gameSessionStopEvent = new GameSessionStopEvent();
		gameSessionStopEvent.GameSessionController = this;
        EventDispatcher.Instance.Raise(gameSessionStopEvent);

    }
	#endregion

	#region Browse incoming Events
	protected virtual void OnUnitReviveEventHandler (UnitReviveEvent unitReviveEvent)
	{
	}
	
	protected virtual void OnUnitCrossStreetEventHandler (UnitCrossStreetEvent unitCrossStreetEvent)
	{
		// Count of crossed streets
		this.ActiveSession.CurrentOrder.CurrentStreetsAmount++;
	}
	
	/// <summary>
	/// Only Coin trophies add their Amount to the session coins. Every trophy raises the
	/// saved-trophy stat for its group, for example trophies.saved followed by the group name.
	/// </summary>
	protected virtual void OnGetTrophyEventHandler (GetTrophyEvent getTrophyEvent)
	{
		switch (getTrophyEvent.CurrentTrophy.TrophyType)
		{
			case TrophyType.Coin:
				// Summs count of Coins
				ActiveSession.Coins += getTrophyEvent.CurrentTrophy.Amount;
				break;
		}
		
		ProfileService.Current.Statistic.IncreseStat(string.Format("{0}.{1}", "trophies.saved", getTrophyEvent.CurrentTrophy.TrophyGroupType), 1);
	}
	#endregion

	#region Bonuses
	/// <summary>
	/// Records the bonus type as both active and used; UsedBonuses keeps it after deactivation.
	/// Dictionary.Add throws if the type is already present, so each type must be deactivated
	/// before it is activated again.
	/// </summary>
	protected virtual void OnBonusActivatedEventHandler (BonusActivatedEvent bonusActivatedEvent)
	{
		Bonus bonus = bonusActivatedEvent.CurrentBonusController.CurrentBonus;
		
		ActiveSession.ActiveBonuses.Add(bonus.BonusType);
		ActiveSession.UsedBonuses.Add(bonus.BonusType);
		
		ActiveBonusControllers.Add(bonus.BonusType, bonusActivatedEvent.CurrentBonusController);
	}
	
	/// <summary>
	/// Removes by bonus type, not by controller; for the dictionary, removing an absent type does
	/// nothing.
	/// </summary>
	protected virtual void OnBonusDeactivatedEventHandler (BonusDeactivatedEvent bonusDeactivatedEvent)
	{
		ActiveSession.ActiveBonuses.Remove(bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType);
		ActiveBonusControllers.Remove(bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType);
	}

	/// <summary>
	/// Activity is judged by ActiveBonusControllers alone, not by ActiveSession.ActiveBonuses.
	/// </summary>
	public virtual bool IsBonusActive (BonusType bonusType)
	{
		if (ActiveBonusControllers.ContainsKey(bonusType))
			return true;
		
		return false;
	}

	/// <summary>
	/// Returns null when the type has no active controller.
	/// </summary>
	public virtual BonusController GetActiveBonusController (BonusType bonusType)
	{
		if (ActiveBonusControllers.ContainsKey(bonusType))
			return ActiveBonusControllers[bonusType];
		
		return null;
	}
	
	public virtual bool IsAnyBonusActive ()
	{
		return ActiveBonusControllers.Count > 0;
	}
	#endregion
	
	#region Common
	
	/// <summary>
	/// Each guard returns without change: the session must be Running, the first-run tutorial
	/// complete, the request must differ from isPaused, the revive window hidden and the game field
	/// window on top. Since the pause window covers the game field, Pause(false) takes effect only
	/// after it closes.
	/// </summary>
	public virtual void Pause (bool state)
	{
		if (ActiveSession.CurrentState != GameSessionState.Running)
			return;
		
		if (!TutorialService.Instance.Manager.IsTutorialComplete("FirstRun"))
			return;
		
		if (state == isPaused)
			return;
		
		IWUIWindow reviveWindow = IWUIManager.Instance.GetShowedWindowByName("ReviveInGameWindow");
		IWUIWindow gameFieldWindow = IWUIManager.Instance.GetShowedWindowByName("GameFieldWindow");
		
		if (reviveWindow != null || IWUIManager.Instance.GetTopWindow() != gameFieldWindow)
			return;
		
		if (state == true)
		{
			// A time scale of 0 stops scaled time until Pause(false) or StopSession sets it back
			// to 1.
			Time.timeScale = 0;
			
			this.isPaused = true;
			
			IWUIManager.Instance.ShowWindow("PauseWindow");
			
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Paused");
		}	
		else
		{
			Time.timeScale = 1;
			
			this.isPaused = false;
			
			NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Game:Resumed");
		}
	}
	#endregion
	
	#region Application States
	
	/// <summary>
	/// The state argument is ignored and a pause is always requested; the guards in Pause decide
	/// whether it happens.
	/// </summary>
	protected virtual void OnApplicationPause (bool state)
	{
		this.Pause(true);
	}
	#endregion
}
