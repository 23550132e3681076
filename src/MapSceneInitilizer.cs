/*
 * Boots the map scene: it sets frame pacing, makes sure a scene Initilizer exists, then loads
 * services, the object pool, asset bundles, the map prefab and the UI windows in a fixed chain of
 * callbacks and coroutines. On the first launch it creates the Initilizer behind a splash window
 * and waits for its completion event; otherwise it starts at once under a loading window. Once the
 * UI is ready it sets up the player's active orders, initialises the map and may attempt social
 * login. It then either closes loading and shows the city UI or finishes the splash.
 */
using UnityEngine;

public class MapSceneInitilizer : MonoBehaviour
{
    [SerializeField]
    private Transform mainPoolContainer;
    /// <summary>
    /// Set in Start before any loading begins, and read later by InitSceneObjects and
    /// LoadingEndCoroutine to choose between splash handling and loading-window handling.
    /// </summary>
    private bool isFirstLaunch = false;

    protected virtual void Awake()
    {
        Application.targetFrameRate = 50;
        QualitySettings.vSyncCount = 1;
    }

    protected virtual void Start()
    {
        // A missing Initilizer marks the first launch.
        var initilizer = FindObjectOfType<Initilizer>();
        
        // first run
        if (initilizer == null)
        {
            isFirstLaunch = true;
            IWUIManager.Instance.ShowWindowInstantly("SplashWindow");

            initilizer = IWSingletonScriptable<IWResourcesManager>.Instance.Create<Initilizer>("scene.initilizer");
            // Scene loading waits for the Initilizer's completion event, so nothing in
            // InitSceneObjects runs before it fires.
            initilizer.OnInitCompleteEvent += () =>
            {
                InitSceneObjects();
            };
        }
        else
        {
            InitSceneObjects();
        }
    }

    protected virtual void InitSceneObjects()
    {
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LoadInterstitial();
        IWService<MissionsService, IMissionsManager>.Instance.Manager.LoadActiveMissions(ProfileService.Current.MissionsProgress);
            
        var mainPoolContainerGo = Instantiate(mainPoolContainer);
        
        // Init runs before SetManager so the pool is already prepared when it becomes reachable
        // through the service.
        var poolManager = new NSPoolManager();
        poolManager.Init();
        
        IWService<NSPoolService, INSPoolManager>.Instance.SetManager(poolManager);

        EventDispatcher.Instance.Raise(new InitilizationEvent {InitilizationEventType = InitilizationEventType.CachingObjects});

        if (!isFirstLaunch)
        {
            UILoadingWindowController.ShowLoading(false);
        }

        DG.Tweening.DOTween.Init();

        // The map prefab and the UI are loaded only after the "ui" bundle is cached, inside this
        // callback.
        IWService<NSAssetBundleService, NSAssetBundleManager>.Instance.Manager.CacheAssetBundles(new[]{"ui"}, 
            () =>
            {
                Debug.Log("[Loader] bundles cached");
                var regionResource = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<IWResource>("res/game.map.1");
                // The map prefab is placed at the world origin with no rotation.
                var go = Instantiate(regionResource.resourceLink, Vector3.zero, Quaternion.identity) as GameObject;
                StartCoroutine((LoadingUICoroutine()));
            });
    }

    System.Collections.IEnumerator LoadingUICoroutine()
    {
        yield return new WaitForSeconds(0.5f);
                        
        IWUIManager.Instance.Init("GameFieldWindow",
            "ResultDefaultWindow",
            "ReviveInGameWindow",
            "PauseWindow",
            "CityWindow",
            "StageInfoPopupWindow",
            "ShopWindow",
            "MissionsWindow",
            "HeroesDepartmentWindow",
            "PopupWindow",
            "MainPanelWindow",
            "LevelUpWindow",
            "PurchaseConfirmWindow",
            "ProfileWindow",
            "OrderAlertWindow",
            "SettingsWindow",
            "SpinnerWindow",
            "InfoPopupWindow",
            "RewardPopupWindow",
            "ConfigWindow",
            "CreditsWindow",
            "SyncProgressWindow",
            "RivalInfoPopupWindow",
            "GiftPopupWindow",
            "AbilityRewardPopupWindow",
            "RateUpWindow");

        // LoadingEndCoroutine runs only when the UI manager reports that the windows are set up.
        IWUIManager.Instance.OnUIInited += () =>
        {
            StartCoroutine((LoadingEndCoroutine()));
        };
    }

    System.Collections.IEnumerator LoadingEndCoroutine()
    {
        // Frees assets and memory left over from loading before the UI event is raised.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return new WaitForSeconds(0.2f);

        EventDispatcher.Instance.Raise(new InitilizationEvent {InitilizationEventType = InitilizationEventType.UI});
                    
        // Until the FirstRun tutorial is done, the active orders are reset to just the fixed
        // tutorial start order.
        if (!IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstRun"))
        {
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Clear();

            // add start order for first region
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Add(IWService<OrderService, OrderManager>.Instance.Manager.GetStartOrder());
        }
        else
        {
            var ordersForFirstRegion = IWService<RegionService, RegionManager>.Instance.Manager.GetOrdersForRegion(1);
            // Tops region 1 up with one generated order when it has fewer than two.
            if (ordersForFirstRegion.Count < 2)
            {
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders
                    .Add(IWService<OrderService, OrderManager>.Instance.Manager.GenerateNextOrder(IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem("storageitem/region/1")));
            }
        }

        // Runs after the orders above are set, so the map starts with them.
        IWSingletonMonoBehaviour<MapController>.Instance.InitMap();

        // Social login is attempted only after the tutorial is complete and only if the user has
        // not logged out.
        if (IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstRun") && !IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasLogoutSocial)
        {
            IWService<NSSocialService, NSSocialManager>.Instance.Manager.Authenticate();
            IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasNoConnectedSocial = true;
        }
        
        if (!isFirstLaunch)
        {
            UILoadingWindowController.CloseLoading();

            IWUIManager.Instance.ShowWindow("CityWindow");
            IWUIManager.Instance.ShowWindow("MainPanelWindow");
            
            // Interstitial countdown: a positive delay is decremented, and at zero it resets to
            // InterstitialDelay and shows an ad. With a delay of 2, the ad shows on every third
            // pass through here.
            if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay > 0)
            {
                IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay--;
            }
            else
            {
                IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.CurrentInterstitialDelay = NSSupersonicManager.InterstitialDelay;
                IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowInterstitial();
            }
        }
        else
        {
            // On first launch the splash window stays up until this point and is finished here
            // instead of showing the city windows.
            var splashWindowController = IWUIManager.Instance.GetShowedWindowByName("SplashWindow").WindowController as UISplashWindowController;
            splashWindowController.Finish();
        }

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Map");
    }
}
