/*
 * Boots the game once at scene start. Start registers service managers with the IWService registry
 * in a fixed order, mostly loading each one's data through ResourceConfigDataMapper files under
 * configsPath with isUseEncripting passed as the encryption flag. It then loads the saved player
 * profile, and the profile callback builds the managers that read profile or config values:
 * localization, missions, audio, analytics, purchases, ads, notifications and tutorial. That
 * callback ends by starting LoadingCoroutine, which sets up asset bundles and finally fires
 * OnInitCompleteEvent. OnApplicationPause and OnApplicationQuit write the profile and local user
 * settings back under the same PlayerPrefs key that Start reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Initilizer : MonoBehaviour
{
    /// <summary>
    /// Passed as the encryption flag to every ResourceConfigDataMapper built in Start, so these
    /// files must be stored in the form the mapper expects for that flag; SaveLocalProfile passes
    /// false on its own.
    /// </summary>
    bool isUseEncripting = true;
    /// <summary>
    /// Folder prefix joined with "/" and a file name for the resource data files, e.g. configsPath
    /// + "/gifts.data" gives "configs/gifts.data".
    /// </summary>
    string configsPath = "configs";

    /// <summary>
    /// Invoked once, at the very end of startup, when the asset bundle manager's Init reports
    /// completion; a subscriber attached after that point is never called.
    /// </summary>
    public Action OnInitCompleteEvent { get; set; }

    // Use this for initialization
    protected virtual void Start()
    {
        // Keeps this object, and with it the pause and quit handlers that save the profile, alive
        // across scene loads.
        DontDestroyOnLoad(gameObject);
        ConfigureQuality();
        // Asks the engine to render at 50 frames per second.
        Application.targetFrameRate = 50;

        //GameAnalytics1. Required to be the first init so we are able to track crashes and other initilization problems.
        var analyticsObject=IWSingletonScriptable<IWResourcesManager>.Instance.Create<Transform>("modules/GameAnalytics");
        analyticsObject.gameObject.name="GameAnalytics";
        // Its manager is set up and registered before anything else, so the "Application:Launched"
        // design event can be logged right away.
        var gameAnalyticsManager=new NSGameAnalyticsManager();
        gameAnalyticsManager.Init();
        IWService<NSGameAnalyticsService,NSGameAnalyticsManager>.Instance.SetManager(gameAnalyticsManager);
        IWService<NSGameAnalyticsService,NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Application:Launched");

        //Config2. Configs must be loaded before profile because we need some of its data to construct profile  
        var cfgVersion = 1;
        // With cfgVersion 1 the format string resolves to "configs/global.config.data.v1"; raising
        // cfgVersion selects a different file name.
        IDataMapper<RRConfig> configMapper = new ResourceConfigDataMapper<RRConfig> (string.Format (configsPath + "/global.config.data.v{0}", cfgVersion), isUseEncripting);
        configMapper.LoadData (delegate(RRConfig config, string error) {
            // Whatever the callback hands over, including a null config when loading fails,
            // becomes the ConfigService manager; later steps read AndroidIapKey and
            // SuperSonicAndroidApiKey from it.
            IWService<ConfigService,RRConfig>.Instance.SetManager(config);
        });
        // Default settings instance, kept when no saved settings exist and the loader returns
        // null.
        var settings = new LocalUserSettings ();
        var localUserSettingsMapper = new StoragePlayerPrefsDataMapper<LocalUserSettings> ("local.user.settings");
        localUserSettingsMapper.LoadData (delegate(LocalUserSettings local, string error) {
            if (local!=null)
            { 
                settings=local;
            }
        });
        // Registers the value settings holds once LoadData has returned, so a loaded object
        // replaces the default only if the callback has already run by then.
        IWService<LocalUserSettignsService,LocalUserSettings>.Instance.SetManager (settings);
        var giftsManager=new GiftsManager();
        // Each data manager below follows the same pattern: InitStorage with a mapper for its data
        // file and an empty completion callback, then registration with its service. Nothing here
        // waits for those callbacks.
        giftsManager.InitStorage(
            new ResourceConfigDataMapper<IEnumerable<Gift>>(configsPath+"/gifts.data",isUseEncripting),
            delegate() {
            });
        IWService<GiftsService,GiftsManager>.Instance.SetManager(giftsManager);
        var abilsManager = new AbilityManager ();
        abilsManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<Ability>> (configsPath + "/abilities.data", isUseEncripting),
            delegate() {
            });
        IWService<AbilityService,AbilityManager>.Instance.SetManager(abilsManager);
        var rivalsManager=new RivalsManager();
        rivalsManager.InitStorage(
            new ResourceConfigDataMapper<IEnumerable<Rival>>(configsPath+"/rivals.data",isUseEncripting),
            delegate() {
            });
        IWService<RivalsService,RivalsManager>.Instance.SetManager(rivalsManager);
        var orderManager=new OrderManager();
        orderManager.InitStorage(
            new ResourceConfigDataMapper<IEnumerable<OrderData>>(configsPath+"/orders.data",isUseEncripting),
            delegate() {
            });
        IWService<OrderService,OrderManager>.Instance.SetManager(orderManager);
        var iconManager = new IconManager ();
        iconManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<IconMapInfo>> ("configs/icons.data", isUseEncripting),
            delegate() {
            });
        IWService<IconService,IconManager>.Instance.SetManager(iconManager);

        var manager = new UnitsManager ();
        manager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<UnitStorageItem>> (configsPath + "/units.data", isUseEncripting),
            delegate() {
            
            });
        // Registered under the interface type IUnitsStorageManager rather than the concrete class,
        // so lookups must use the same service and type pair; the same applies to the trophy, car,
        // bonus, consumable and missions managers.
        IWService<UnitsService,IUnitsStorageManager>.Instance.SetManager (manager);
        var trophyManager = new TrophyManager();
        trophyManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<Trophy>> (configsPath + "/trophies.data", isUseEncripting),
            delegate() {

            });
        IWService<TrophyService,ITrophyManager>.Instance.SetManager (trophyManager);
        var carManager = new CarManager ();
        carManager.InitStorage (new ResourceConfigDataMapper<IEnumerable<Car>> (configsPath + "/cars.data", isUseEncripting),
            delegate() {
            });
        IWService<CarService,ICarManager>.Instance.SetManager (carManager);
        var regionManager = new RegionManager ();
        regionManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<Region>> (configsPath + "/regions.data", isUseEncripting),
            delegate() {
            });
        IWService<RegionService,RegionManager>.Instance.SetManager (regionManager);
        var bonusManager = new BonusManager ();
        bonusManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<BonusStorageItem>> (configsPath + "/bonuses.data", isUseEncripting),
            delegate() {
            });
        IWService<BonusService,IBonusStorageManager>.Instance.SetManager (bonusManager);
        var consumableItemsManager = new ConsumableItemsManager ();
        consumableItemsManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<ConsumableStorageItem>>(configsPath + "/consumableitems.data", isUseEncripting),
            delegate() {
            });
        IWService<ConsumableItemsService,IConsumableItemsManager>.Instance.SetManager (consumableItemsManager);
        var missionsManager = new MissionsManager ();
        missionsManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<Mission>> (configsPath + "/missions.data", isUseEncripting),
            delegate() {
            });
        // Registered before the profile loads because the profile callback calls
        // LoadActiveMissions on this manager.
        IWService<MissionsService,IMissionsManager>.Instance.SetManager (missionsManager);
        var missionsCtlr = new GameObject ("missions.controller").AddComponent<MissionController> ();
        // Maps mission uids to the behaviour that decides how each mission is tracked. Several
        // uids use the same behaviour class, each with its own instance, and constructor arguments
        // narrow what counts, e.g. "mission.fusionTime" needs sushi delivered with the Ninja unit
        // type.
        var missionTypes = new Dictionary<string, MissionBehaviour> {
            {"mission.firstDay",new MissionDeliverItemBehaviour(OrderItemType.Pizza)},
            {"mission.nextDoorDelivery",new MissionReachStreetBehaviour()},
            {"mission.fifteenStops",new MissionRunStopBehaviour()},
            {"mission.notZoo",new MissionRescueTrophyWithUnitBehaviour(UnitType.Vegan,TrophyGroupType.Cat)},
            {"mission.healthyFood",new MissionDeliverItemBehaviour(OrderItemType.Salad)},
            {"mission.theFarm",new MissionRescueTrophyBehaviour(TrophyGroupType.Pig)},
            {"mission.fearlessness",new MissionRunWithoutStopBehaviour()},
            {"mission.theMarathon",new MissionReachStreetBehaviour()},
            {"mission.killingMachine", new MissionDestroyCarWithRobotBehaviour ()},
            {"mission.fusionTime", new MissionDeliverItemWithUnitBehaviour (OrderItemType.Sushi, UnitType.Ninja)},
            {"mission.crocHunter",new MissionRescueTrophyBehaviour(TrophyGroupType.Croc)},
            {"mission.ohMySalmon",new MissionDeliverItemBehaviour(OrderItemType.Sushi)},
            {"mission.parcelToRio",new MissionRescueTrophyBehaviour(TrophyGroupType.Parrot)},
            {"mission.enterpreneur",new MissionCompleteOrdersBehaviour()},
            {"mission.bigL",new MissionReachStreetBehaviour()},
            {"mission.champion",new MissionReachStreetBehaviour()}
        };
        // The controller receives the map only after it has been added to its own GameObject.
        missionsCtlr.Init (missionTypes);

        var shopManager = new ShopManager ();
        shopManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<ShopItem>> (configsPath + "/shopitems.data", isUseEncripting),
            delegate() {
            });
        IWService<ShopService,ShopManager>.Instance.SetManager (shopManager);

        var customerManager = new CustomersManager ();
        customerManager.InitStorage (
            new ResourceConfigDataMapper<IEnumerable<Customer>> (configsPath + "/customers.data", isUseEncripting),
            delegate() {                
            });
        IWService<CustomersService,CustomersManager>.Instance.SetManager (customerManager);
        var profManager = new ProfileManager ();
        // The profile manager reads and writes the profile under the PlayerPrefs key
        // "player.profile"; only the loader is set here, and loading waits until
        // LoadCurrentProfile further down.
        profManager.Init (new StoragePlayerPrefsDataMapper<UserProfile> ("player.profile"));

        IWService<ProfileService,IProfileManager>.Instance.SetManager (profManager);

        var gameCtrlObject = new GameObject ("game.controller");
        var gameCtrl = gameCtrlObject.AddComponent<GameController> ();
        IWService<GameControllerService,GameController>.Instance.SetManager (gameCtrl);

        var crittercismObject = IWSingletonScriptable<IWResourcesManager>.Instance.Create<Transform> ("modules/Crittercism Initializer");

        var nsBackendManager = new NSBackendManager ();
        IWService<NSBackendService,NSBackendManager>.Instance.SetManager (nsBackendManager);

        var nsSocialManager = new NSSocialManager ();
        IWService<NSSocialService,NSSocialManager>.Instance.SetManager (nsSocialManager);
        // Unlike most managers here, this one is registered first and initialized afterwards.
        nsSocialManager.Init ();

        var rateupManager = new RateUpManager ();
        rateupManager.Init ();
        IWService<RateUpService,RateUpManager>.Instance.SetManager (rateupManager);

        // Everything in this callback depends on the loaded profile through
        // ProfileService.Current, so none of it runs, and LoadingCoroutine never starts, until the
        // profile manager invokes this delegate.
        IWService<ProfileService,IProfileManager>.Instance.Manager.LoadCurrentProfile (delegate(UserProfile profile) {
            // Runs before anything below reads the profile, and before the Profile initialization
            // event is raised, so listeners and later steps see the migrated data.
            IWService<ProfileService,IProfileManager>.Instance.Manager.CheckMigration();
            EventDispatcher.Instance.Raise(new InitilizationEvent {InitilizationEventType=InitilizationEventType.Profile});
            var localizationManager = new LocalizationManager ();
            localizationManager.SetSupportedLanguages (IWEditorSettings<NSLocalizationSettings>.Instance.SupportedLanguages);
            // Fallback name used when the profile's language is not in the supported list.
            var localisationStorageName = string.Format ("localization.English.data");
            // Example: a supported CurrentLocalization of "French" gives
            // "configs/localization.French.data"; an unsupported value keeps
            // "configs/localization.English.data".
            if (localizationManager.IsLanguageSupported (ProfileService.Current.GameSettings.CurrentLocalization)) {
                localisationStorageName = string.Format ("localization.{0}.data", ProfileService.Current.GameSettings.CurrentLocalization);
            }
            localizationManager.InitStorage (
                new ResourceConfigDataMapper<IEnumerable<LocalizationData>> (configsPath + "/" + localisationStorageName, isUseEncripting),
                delegate() {
                    // The Localization initialization event is raised from the storage callback,
                    // so it fires only when the localization data has finished loading.
                    EventDispatcher.Instance.Raise(new InitilizationEvent {InitilizationEventType=InitilizationEventType.Localization});
                });
            IWService<LocalizationService,ILocalizationManager>.Instance.SetManager (localizationManager);
            DG.Tweening.DOTween.Init ();
            IWService<MissionsService,IMissionsManager>.Instance.Manager.LoadActiveMissions (ProfileService.Current.MissionsProgress);
            var m=IWSingletonScriptable<IWResourcesManager>.Instance.Create<IWAudioManager>("modules/audio.manager");
            // Volumes are taken from the profile's game settings, which is why the audio manager
            // is created inside the profile callback.
            m.Init (ProfileService.Current.GameSettings.SoundVolume, ProfileService.Current.GameSettings.MusicVolume);
            IWService<NSAudioService,IWAudioManager>.Instance.SetManager (m);

            var nsTimerObject = new GameObject ("timer.manager");
            var nsTimerManager = nsTimerObject.AddComponent<NSTimerManager> ();
            IWService<NSTimerService,NSTimerManager>.Instance.SetManager (nsTimerManager);


            var analyticsManager = new AnalyticsManager ();
            // Analytics events go through a single adapter in this list.
            analyticsManager.Init (new RRAnalyticsCommonData (), new List<IAnalyticsEventAdapter>{ new KongRREventAdapter () });
            IWService<AnalyticsService,IAnalyticsManager>.Instance.SetManager (analyticsManager);
            //Main3. Init facebook
            var facebook=new NSFacebookManager();
            facebook.Init(delegate(NSFBResult _) {
                });
            IWService<NSFacebookService,NSFacebookManager>.Instance.SetManager(facebook);
            var kong=IWSingletonScriptable<IWResourcesManager>.Instance.Create<NSKongregateManager>("modules/Kongregate");
            IWService<NSKongregateService,NSKongregateManager>.Instance.SetManager(kong);
            kong.Init(delegate() {

            });
            var iap=IWSingletonScriptable<IWResourcesManager>.Instance.Create<NSIAPManager>("modules/iap.manager");
            IWService<NSIAPService,NSIAPManager>.Instance.SetManager(iap);
            // The purchase manager gets the key from the loaded config and a map from five store
            // product ids to the shop item uids shopitem.consumable.coins.1 through .5. This
            // depends on ConfigService having received its config earlier in Start.
            iap.Init(IWService<ConfigService,RRConfig>.Instance.Manager.AndroidIapKey,
                new Dictionary<string,string>{
                    {"com.kongregate.mobile.raccoon.google.t03_soft","shopitem.consumable.coins.1"},
                    {"com.kongregate.mobile.raccoon.google.t05_soft","shopitem.consumable.coins.2"},
                    {"com.kongregate.mobile.raccoon.google.t10_soft","shopitem.consumable.coins.3"},
                    {"com.kongregate.mobile.raccoon.google.t20_soft","shopitem.consumable.coins.4"},
                    {"com.kongregate.mobile.raccoon.google.t50_soft","shopitem.consumable.coins.5"}
                }
            );
            iap.LogProductMap();
            var supersonic=IWSingletonScriptable<IWResourcesManager>.Instance.Create<NSSupersonicManager>("modules/supersonic.manager");
            IWService<NSSupersonicService,NSSupersonicManager>.Instance.SetManager(supersonic);
            // Needs the API key from the config and the device GUID from the local user settings,
            // both registered earlier in Start.
            supersonic.Init(
                IWService<ConfigService,RRConfig>.Instance.Manager.SuperSonicAndroidApiKey,
                IWService<LocalUserSettignsService,LocalUserSettings>.Instance.Manager.GetDeviceGuid(),
                new AdRewardAdapter());
            var moduleListeners=IWSingletonScriptable<IWResourcesManager>.Instance.Create<Transform>("modules/common.listeners");
            var notificationsManager = new GameObject ("[notification.manager]").AddComponent<NSNotficationsManager> ();
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.SetManager (notificationsManager);
            IWService<TutorialService,TutorialManager>.Instance.SetManager(new TutorialManager());
            // Last step of the profile callback; it starts the final loading stage only after
            // every service above is registered.
            StartCoroutine (LoadingCoroutine());
        });
    }

    /// <summary>
    /// Waits 0.1 seconds, then creates and registers the asset bundle manager and initializes it
    /// with no variants. Its completion callback is the only place that raises OnInitCompleteEvent,
    /// and the null check skips the call when nobody has subscribed.
    /// </summary>
    IEnumerator  LoadingCoroutine()
    {
        yield return new WaitForSeconds (0.1f);
        var managerObject = new GameObject ("[Asset Bundle Manager]");
        var abm = managerObject.AddComponent<NSAssetBundleManager> ();
        IWService<NSAssetBundleService,NSAssetBundleManager>.Instance.SetManager (abm);
        var variants = new string[]{ };
        IWService<NSAssetBundleService,NSAssetBundleManager>.Instance.Manager.Init (variants, delegate() {
            if (OnInitCompleteEvent!=null)
            {
                OnInitCompleteEvent();
            }
        });
    }


    /// <summary>
    /// On pause (pauseStatus true) the current profile and local user settings are written out and
    /// "Application:Deactivated" is logged. On resume only "Application:Activated" is logged. The
    /// settings mapper uses "local.user.settings", the same key Start loads from, so the next
    /// launch reads what was saved here.
    /// </summary>
    protected void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) {
            IWService<ProfileService,IProfileManager>.Instance.Manager.UploadCurrentProfile ();
            var localUserSettingsMapper = new StoragePlayerPrefsDataMapper<LocalUserSettings> ("local.user.settings");
            localUserSettingsMapper.UploadData (IWService<LocalUserSettignsService,LocalUserSettings>.Instance.Manager, delegate(string error) {
            
            });
            IWService<NSGameAnalyticsService,NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Application:Deactivated");
        } else {
            IWService<NSGameAnalyticsService,NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Application:Activated");
        }
    }

    /// <summary>
    /// Writes the same profile and settings as the pause branch on quit, but logs no analytics
    /// event.
    /// </summary>
    protected void OnApplicationQuit()
    {
        IWService<ProfileService,IProfileManager>.Instance.Manager.UploadCurrentProfile ();

        var localUserSettingsMapper = new StoragePlayerPrefsDataMapper<LocalUserSettings> ("local.user.settings");
        localUserSettingsMapper.UploadData (IWService<LocalUserSettignsService,LocalUserSettings>.Instance.Manager, delegate(string error) {
        
        });
    }

    /// <summary>
    /// Writes the current profile to "configs/profile.data" through ResourceConfigDataMapper with
    /// the encryption flag off, and logs the error string the callback returns.
    /// </summary>
    void SaveLocalProfile ()
    {
        Debug.Log ("save local profile");
        var profileMapper = new ResourceConfigDataMapper<UserProfile>("configs/profile.data", false);
        profileMapper.UploadData (IWService<ProfileService,IProfileManager>.Instance.Manager.Profile, delegate (string error) {
            Debug.Log("user profile saved local: "+error);
        });
    }

    void SaveLocalConfigs ()
    {
    }

    void ConfigureQuality()
    {
    }
}
