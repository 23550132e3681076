/*
 * Moves the game between the map scene and a play session through chained coroutines.
 * StartSessionWithOrder stores the chosen order, tears down the map UI and objects, and frees
 * memory behind a loading screen. It then builds the camera, the session controller and the
 * street, and starts play. StopSession runs the reverse path: it destroys the session objects,
 * clears the GameSessionService manager and rebuilds the map. RestartSession reuses the live
 * session controller and order without leaving the game scene. Shared state lives in services
 * reached through IWService Instance.Manager, so the order in which managers are registered and
 * cleared matters.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Raised after the start coroutine has run to its first wait. Handlers therefore see the map
	/// UI already closed and the map's destruction requested, but the game scene not yet built.
	/// </summary>
	public System.Action OnStartSessionEvent { get; set; }
	/// <summary>
	/// Raised after gsc.StopSession and after ClearGameScene has closed the windows, returned road
	/// objects to the pool and stopped the music. The session objects are not yet destroyed at that
	/// point.
	/// </summary>
	public System.Action OnStopSessionEvent { get; set; }

	protected virtual void Start() {
		// Keeps this object alive across scene loads, so a scene change does not stop the
		// coroutines it starts.
		DontDestroyOnLoad (gameObject);
	}

	public virtual void StartSessionWithOrder(Order order) {
		StartCoroutine(StartSessionWithOrderCoroutine(order));

		if (OnStartSessionEvent != null) {
			OnStartSessionEvent();
		}

		IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();
	}
	
	private IEnumerator StartSessionWithOrderCoroutine(Order order) {
		// Stored first so that InitGameScene can read it after the waits. A null order here makes
		// InitGameScene fall back to the start order.
		IWService<OrderService, OrderManager>.Instance.Manager.SelectedOrder = order;
		yield return StartCoroutine(ClearMapScene());
		UILoadingWindowController.ShowLoading(true);
		yield return new WaitForSeconds(1.0f);
				
		Debug.Log("[Session] " + string.Format("clear memory"));
		// Runs after the map is destroyed and a one-second pause, so the released map assets can
		// be unloaded before the game scene is created.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		yield return new WaitForSeconds(1.0f);

		yield return StartCoroutine(InitGameScene());
	}

	public virtual void StopSession() {
		// The manager stays registered until StopSessionCoroutine clears it, because
		// ClearGameScene and the Destroy calls still read it.
		GameSessionController gsc = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		gsc.StopSession();
		StartCoroutine(StopSessionCoroutine());
		
		if (OnStopSessionEvent != null) {
			OnStopSessionEvent();
		}

		IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();
	}

	private IEnumerator StopSessionCoroutine() {
		yield return StartCoroutine(ClearGameScene());
		UILoadingWindowController.ShowLoading(true);
		yield return new WaitForSeconds(0.1f);
		// Destroy takes effect at the end of the frame. The 0.5-second wait below lets that happen
		// before the service manager is set to null.
		Destroy(IWService<GameSessionService, GameSessionController>.Instance.Manager.GameCamera.gameObject);
		Destroy(IWService<GameSessionService, GameSessionController>.Instance.Manager.StreetView.gameObject);
		Destroy(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.gameObject);
		Destroy(IWService<GameSessionService, GameSessionController>.Instance.Manager.gameObject);
		yield return new WaitForSeconds(0.5f);
		// From here on, RestartSession returns at once because its Manager null check succeeds.
		IWService<GameSessionService, GameSessionController>.Instance.SetManager(null);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(InitMapScene());
	}

	private IEnumerator InitGameScene() {
		Debug.Log("[Session] " + string.Format("init game session"));

		// Seeds from elapsed time rounded to whole seconds: Time.time 37.6 gives seed 38. Two
		// sessions started in the same rounded second therefore share a random sequence.
		UnityEngine.Random.seed = Mathf.RoundToInt(Time.time);

		Camera gameCamera = ((GameObject)GameObject.Instantiate(IWSingletonScriptable<IWResourcesManager>.
			Instance.LoadResource<IWResource>(string.Format("res/game.camera.res")).resourceLink)).
				GetComponent<Camera>();

		// The controller is registered before the session is built, so anything reaching the
		// manager during Init already finds it.
		GameSessionController gsc = new GameObject("game.session").AddComponent<GameSessionController>();
		IWService<GameSessionService, GameSessionController>.Instance.SetManager(gsc);

		GameSession gameSession = new GameSession();
		gameSession.CurrentOrder = IWService<OrderService, OrderManager>.Instance.Manager.SelectedOrder;

		// A null SelectedOrder, as from StartSessionWithOrder(null), falls back to the start
		// order.
		if(gameSession.CurrentOrder == null)
		{
			gameSession.CurrentOrder = IWService<OrderService, OrderManager>.Instance.Manager.GetStartOrder();
		}

		gameSession.CurrentOrder.RestartOrder();

		StreetController streetController = ((GameObject)GameObject.Instantiate(IWSingletonScriptable<IWResourcesManager>.
			Instance.LoadResource<IWResource>(string.Format("res/street.controller.res")).resourceLink)).
				GetComponent<StreetController>();

        gsc.Init(gameSession,
                streetController,
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile);
        gsc.GameCamera = gameCamera;
		streetController.Init();

		// About 3.1 seconds of waits (0.1 + 0.5 + 0.5 + 2.0) pass before StartSession. The loading
		// screen closes and GameFieldWindow appears partway through.
		yield return new WaitForSeconds(0.1f);
		
		Debug.Log("[Session] " + string.Format("show ui"));
		UILoadingWindowController.CloseLoading(true);
		yield return new WaitForSeconds(0.5f);
		IWUIManager.Instance.ShowWindow("GameFieldWindow");
		yield return new WaitForSeconds(0.5f);

		Debug.Log("[Session] " + string.Format("start game session"));
		yield return new WaitForSeconds(2.0f);

		gsc.StartSession();
	}

	private IEnumerator ClearMapScene() {
		Debug.Log("[Session] " + string.Format("clear UI"));

		for (int i = 0; i < IWUIManager.Instance.ShowedWindows.Count; i++) {
			var currentWindow = IWUIManager.Instance.ShowedWindows[i];
			IWUIManager.Instance.CloseWindow(currentWindow);
		}

		// MainPanelWindow is also closed by name, apart from the ShowedWindows loop.
		IWUIManager.Instance.CloseWindow("MainPanelWindow");

		Debug.Log("[Session] " + string.Format("remove map"));

		Destroy(IWSingletonMonoBehaviour<MapController>.Instance.gameObject);

		// FindObjectsOfType skips inactive objects, so markers are cleared only on active
		// RegionControllers.
		var regionsControllers = GameObject.FindObjectsOfType<RegionController>();
		foreach (RegionController regionController in regionsControllers) {
			regionController.ClearMarkers();
		}

		yield return null;
	}
	
	private IEnumerator ClearGameScene() {
		for (int i = 0; i < IWUIManager.Instance.ShowedWindows.Count; i++) {
			var currentWindow = IWUIManager.Instance.ShowedWindows[i];
			IWUIManager.Instance.CloseWindow(currentWindow);
		}
		
		foreach(var roadLine in IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadLineControllers)
		{
			// Passing true also returns inactive descendants and the road line itself. The parent
			// test keeps only direct children, so nested transforms move with their parent.
			var roadObjects = roadLine.CachedTransform.GetComponentsInChildren<Transform>(true);
			
			foreach(var tr in roadObjects)
			{
				if(tr.parent == roadLine.CachedTransform)
				{
					// Active children go back to the pool before being detached, while inactive
					// ones are only detached. Either way, every direct child leaves the road line.
					if(tr.gameObject.activeSelf)
					{
						IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(tr);			
						tr.SetParent(null);
					}
					else
					{
						tr.SetParent(null);
					}
				}
			}
		}

		IWService<NSAudioService, IWAudioManager>.Instance.Manager.StopSound("music.gameplay.1", 1f);

		yield return new WaitForSeconds(0.1f);
	}
	
	private IEnumerator InitMapScene() {
		// Missions are reloaded from the current profile's progress on every map rebuild.
		IWService<MissionsService, IMissionsManager>.Instance.Manager.LoadActiveMissions(ProfileService.Current.MissionsProgress);

		IWResource gameMapResource = IWSingletonScriptable<IWResourcesManager>.
			Instance.LoadResource<IWResource>("res/game.map.1");
		GameObject gameMap = (GameObject)GameObject.Instantiate(gameMapResource.resourceLink, Vector3.zero, Quaternion.identity);

		// Until the FirstRun tutorial is complete, each map load replaces the active orders with
		// the single start order.
		if (!IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstRun")) {
			IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Clear ();
			IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Add (IWService<OrderService, OrderManager>.Instance.Manager.GetStartOrder());
		} else {
            var ordersForFirstRegion = IWService<RegionService, RegionManager>.Instance.Manager.GetOrdersForRegion(1);

            // One generated order is added only when region 1 has 0 or 1 orders. With two or more,
            // nothing is added.
            if (ordersForFirstRegion.Count < 2)
            {
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Add(
                IWService<OrderService, OrderManager>.Instance.Manager
                    .GenerateNextOrder(IWService<RegionService, RegionManager>.Instance.Manager
                        .GetStorageItem("storageitem/region/1")));
            }
		}

		IWSingletonMonoBehaviour<MapController>.Instance.InitMap();
        // Unauthenticated players with more than one played order get flagged, which blocks the
        // automatic sign-in below. That attempt therefore happens only while orders.played.count
        // is at most 1.
        if (ProfileService.Current.Statistic.GetStat("orders.played.count") > 1 && !IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated) {
			IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasNoConnectedSocial = true;
		}

		if (IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstRun") && 
            !IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasLogoutSocial &&
            !IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasNoConnectedSocial &&
            !IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated) {
			// A failed sign-in sets the same flag, so later map loads skip the automatic attempt
			// while the flag stays set.
			IWService<NSSocialService, NSSocialManager>.Instance.Manager.Authenticate((state) => {
                if(!IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated) {
					IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasNoConnectedSocial = true;
				}
			} );
		}

		UILoadingWindowController.CloseLoading(true);
		IWUIManager.Instance.ShowWindow("CityWindow");
		IWUIManager.Instance.ShowWindow("MainPanelWindow");
		UIRateUpWindowController.TryToShowRateUpWindow();

		// Counts map loads down to an interstitial. At delay 3 it preloads; each load decrements;
		// at 0 it shows. So 3 loads and drops to 2, then 1, then 0, and the next load shows. The
		// delay is not reset here.
		if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay > 0) {
			if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay == 3) {
				IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LoadInterstitial();
			}
			IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay--;
		}
		else {
			IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowInterstitial();
		}

		// Decremented on every map load, with no lower bound in this method.
		IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.RewardVideoDelay--;

		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Map");	
		yield return new WaitForSeconds(0.1f);
	}

	public virtual void RestartSession() {
		// With no registered session controller, whether none was started or StopSessionCoroutine
		// cleared it, a restart does nothing.
		if (IWService<GameSessionService, GameSessionController>.Instance.Manager == null) {
			return;
		}
		StartCoroutine(RestartSessionCoroutine());
	}
	
	private IEnumerator RestartSessionCoroutine() {
		for (int i = 0; i < IWUIManager.Instance.ShowedWindows.Count; i++) {
			var currentWindow = IWUIManager.Instance.ShowedWindows[i];
			Debug.Log("currentWindow: " + currentWindow.WindowName);
			IWUIManager.Instance.CloseWindow(currentWindow);
		}
		
		GameSessionController gsc = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		
		// Marked Restarted first, so gsc.StopSession runs with that state already set.
		gsc.ActiveSession.RestartSession();
		gsc.StopSession();

		// Only the current unit controller goes back to the pool; the street and road objects stay
		// in place.
		IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(gsc.ActiveStreetController.CurrentUnitController);

		yield return new WaitForSeconds(0.1f);
		
		// A fresh GameSession keeps only the order, so coins, collected items, bonuses and revives
		// start from their defaults.
		GameSession gameSession = new GameSession();
		gameSession.CurrentOrder = gsc.ActiveSession.CurrentOrder;
		gameSession.CurrentOrder.RestartOrder();
		
		gsc.ActiveSession = gameSession;
		
		IWUIManager.Instance.ShowWindow("GameFieldWindow");
		
		yield return new WaitForSeconds(2.0f);
		
		gsc.StartSession();
		EventDispatcher.Instance.Raise(new UnitReviveEvent());
	}

}
